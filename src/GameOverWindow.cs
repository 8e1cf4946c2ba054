/*
 * Requests the result-screen ad each time the game-over window is enabled.
 */
using UnityEngine;

public class GameOverWindow : MonoBehaviour
{
    void OnEnable()
    {
        AdControl.Instance.ShowAd(AdLocation.result, null);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
