/*
 * Keeps an on/off switch in step with an int in PlayerPrefs, where 0 means on and 1 means off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class mToggle : MonoBehaviour
{
	public Animator anim;
	public bool isOn;
	public bool ByDefault;

	public string playerPrefString;


	/// <summary>
	/// Flips isOn and writes the matching stored value. Update then reads the value back and drives
	/// the animation.
	/// </summary>
	public void OnToggle()
	{
		if (isOn) 
		{
			isOn = false;

			PlayerPrefs.SetInt (playerPrefString, 1);
		} 
		else if (!isOn)
		{
			isOn = true;

			PlayerPrefs.SetInt (playerPrefString, 0);
		}
	}

	public void Update()
	{
		// The stored value, not isOn, is the source of truth, so an outside change to the key is
		// picked up on the next frame.
		if ( PlayerPrefs.HasKey (playerPrefString) )
		{
            if( PlayerPrefs.GetInt (playerPrefString) == 0 )
            {
                isOn = true;

                // The Animator is only written while its object is active in the hierarchy.
                if( anim.gameObject.activeInHierarchy )
                {
                    anim.SetBool("On", true);
                }
            }
			else if( PlayerPrefs.GetInt (playerPrefString) == 1 )
			{
				isOn = false;

				if( anim.gameObject.activeInHierarchy )
				{
					anim.SetBool("On", false);
				}
			}
		}
		else if ( !PlayerPrefs.HasKey (playerPrefString) )
		{
			// On first run the key is filled from ByDefault: true stores 0 (on), false stores 1
			// (off). It is applied on the next frame.
			if( ByDefault )
			{
				PlayerPrefs.SetInt (playerPrefString, 0);
			}
			else if( !ByDefault )
			{
				PlayerPrefs.SetInt (playerPrefString, 1);
			}
		}
	}

}
