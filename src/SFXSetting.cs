/*
 * Swaps this object's Image sprite between the sound-on and sound-off art to match
 * AudioManager.SFXisMute.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFXSetting : MonoBehaviour {
    [Header("声音开")]
    public Sprite _openSprite;
    [Header("声音关")]
    public Sprite _closeSprite;

    private AudioManager audio;

    void OnEnable ()
    {
        // Needs an AudioManager in the scene and an Image on this object.
        audio = FindObjectOfType<AudioManager>();
        GetComponent<Image>().sprite =
                audio.SFXisMute ? _closeSprite : _openSprite;
    }

	void Start () {
	}
	
	void Update () {
	}

    /// <summary>
    /// Only redraws from the current mute state and does not toggle it.
    /// </summary>
    public void SFXAudioSetting()
    {
        GetComponent<Image>().sprite =
                audio.SFXisMute ? _closeSprite : _openSprite;
    }
}
