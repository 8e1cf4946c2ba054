/*
 * Requests the gameplay banner ad each time the gameplay window is enabled.
 */
using UnityEngine;

public class GamePlayWindow : MonoBehaviour
{
    void OnEnable()
    {
        AdControl.Instance.ShowAd(AdLocation.playingWindowBanner, null);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
