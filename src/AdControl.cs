/*
 * Routes rewarded-ad requests to the Android side and turns the Android reply string back into
 * events. ShowAd sends the numeric AdLocation through AndroidUtil, and AndroidCallBack parses an
 * "id,flag" reply and fires the handlers registered on eventDic for the matching EventCode with a
 * success bool. Only one instance is kept, and it survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdControl : MonoBehaviour {

    public static AdControl Instance = null;
    public static bool isOppo;
    public Action<bool> revive;

    private EventDictionary<EventCode, bool> mEventDic;
    private Dictionary<int, Action<bool>> mAdDic = new Dictionary<int, Action<bool>>();

    public enum EventCode
    {
        revive = 1,
        freeJewel = 2,
        freeJewelSkin = 3,
        doubleAward = 4,
    }

    /// <summary>
    /// Created on first access, so callers never get null and can register handlers before any
    /// callback arrives.
    /// </summary>
    public EventDictionary<EventCode, bool> eventDic
    {
        get
        {
            if (mEventDic == null)
            {
                mEventDic = EventDictionary<EventCode, bool>.Create();
            }
            return mEventDic;
        }
    }

    /// <summary>
    /// Keeps the first instance as Instance; a later copy destroys its own GameObject.
    /// </summary>
    public void Awake()
    {
        //单例
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void Start()
    {
        Debug.Log("Start");
    }

    public void ShowAd(AdLocation location, Action<bool> callback = null)
    {
        Debug.LogError("AdLocation" + (int)location);
        AndroidUtil.Instance.sendAD((int)location);
    }

    public void HideAd()
    {
        AndroidUtil.Instance.UtilMethodVoidNoParam("HideAd");
    }

    /// <summary>
    /// Android端广告回调，格式为 "回调ID,是否成功"
    /// </summary>
    public void AndroidCallBack(string result)
    {
        // Example: "2,1" gives id 2 and flag "1", so freeJewel handlers run with true; "2,0" runs
        // them with false. A reply with fewer than two non-empty parts, or a non-numeric id,
        // throws here.
        string[] parts = result.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        string cbId = parts[0];
        string flag = parts[1];
        int id = int.Parse(cbId);
        bool isSuccess = flag == "1";
        Debug.LogError("AndroidCallBcak cbID " + cbId + "isSuccess  " + isSuccess);
        // Ids 1 to 4 match the EventCode values; any other id is ignored.
        switch (id)
        {
            case 1:
                eventDic.Execute(EventCode.revive, isSuccess);
                break;
            case 2:
                eventDic.Execute(EventCode.freeJewel, isSuccess);
                break;
            case 3:
                eventDic.Execute(EventCode.freeJewelSkin, isSuccess);
                break;
            case 4:
                eventDic.Execute(EventCode.doubleAward, isSuccess);
                break;
        }
    }
}
