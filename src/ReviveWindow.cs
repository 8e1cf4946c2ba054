/*
 * Shows the revive prompt with a shrinking ring. The player either watches a revive ad to keep
 * playing or takes the result. Enabling the window subscribes ReviveCB and starts the ring
 * countdown; disabling it unsubscribes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ReviveWindow : MonoBehaviour
{
    [Header("圈圈")]
    public Image _reviveImage;
    [Header("读条时间")]
    public float _overTime = 3;

    private void OnEnable()
    {
        AdControl.Instance.eventDic.RegistEvent(AdControl.EventCode.revive, ReviveCB);
        // Unity stops this coroutine when the object is deactivated, so each time the window opens
        // the ring restarts.
        StartCoroutine(CountDownTime());
    }

    private void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(AdControl.EventCode.revive, ReviveCB);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Btn_OnReviveClick()
    {
        AdControl.Instance.ShowAd(AdLocation.revive);
    }

    /// <summary>
    /// On success, play resumes with no death handling and the prompt closes. On failure the prompt
    /// stays open.
    /// </summary>
    void ReviveCB(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }

        GameController.instance.isPlaying = true;
        gameObject.SetActive(false);
    }
    public void Btn_OnResultClick()
    {
        GameController.instance.isPlaying = true;
        // Unlike a revive, this path sets isPlaying and then calls OnDietime before closing.
        GameController.instance.OnDietime();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The countdown only animates the ring and triggers nothing when it ends. With _overTime 3, at
    /// _curTime 1.5 the fill is 0.5. When the loop exits the fill is set back to 1.
    /// </summary>
    IEnumerator CountDownTime()
    {
        var _curTime = _overTime;
        while (_curTime >= 0)
        {
            _reviveImage.fillAmount = _curTime / _overTime;
            yield return new WaitForSeconds(Time.deltaTime);
            _curTime -= Time.deltaTime;
        }
        _reviveImage.fillAmount = 1;
    }
}
