/*
 * Offers methods that reset or set flags on this object's Animator, set animEnd, or destroy the
 * object.
 */
using UnityEngine;

public class UIanim : MonoBehaviour
{
	/// <summary>
	/// OnAnimEnd and BrokeAnimEnd set this flag, and nothing in this class clears it.
	/// </summary>
	public bool animEnd;

	public void OnAnimEnd()
	{
		animEnd=true;
	}

	public void KnifeAnimEnd()
	{
		// Each call looks up the Animator, which must be on this same object.
		Animator anim=gameObject.GetComponent<Animator>();
		anim.SetBool("AnimEnd",true);
	}

	public void HitAnimEnd()
	{
		Animator anim=gameObject.GetComponent<Animator>();
		anim.SetBool("Hit",false);
	}

	public void SpawnAnimEnd()
	{
		Animator anim=gameObject.GetComponent<Animator>();
		anim.SetBool("Spawn",false);
	}

	public void BrokeAnimEnd()
	{
		Animator anim=gameObject.GetComponent<Animator>();
		anim.SetBool("Broke",false);
		animEnd=true;
	}

	public void RewardAnimEnd()
	{
		Destroy (this.gameObject);
	}
}
