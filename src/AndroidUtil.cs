/*
 * Wraps calls into the Java class com.util.UtilAPI through Unity's Android bridge, exposing exit,
 * vibration and ad requests. One lazily built instance holds the Java class and the object
 * returned by its static Instance method. Each wrapper catches every exception, so when the Java
 * side cannot be reached the calls return a default value or only log an error.
 */
using UnityEngine;

public class AndroidUtil
{
    AndroidJavaClass util_class;
    AndroidJavaObject util_object;

    static AndroidUtil sInstance = null;

    /// <summary>
    /// 初始化SDK的Android帮助类
    /// </summary>
    public AndroidUtil()
    {
        // If the Java class cannot be loaded, the exception is dropped and both fields stay null;
        // the wrappers later catch the resulting null reference errors.
        try
        {
            util_class = new AndroidJavaClass("com.util.UtilAPI");
            util_object = util_class.CallStatic<AndroidJavaObject>("Instance");
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Built on first access rather than at startup.
    /// </summary>
    public static AndroidUtil Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new AndroidUtil();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// 调用帮助类的静态方法
    /// </summary>
    /// <typeparam name="T">方法返回的类型</typeparam>
    /// <param name="defaultValue">异常时候的默认返回类型</param>
    /// <param name="method">方法名</param>
    /// <param name="args">args</param>
    /// <returns>方法返回的结果</returns>
    private T UtilStaticMethod<T>(T defaultValue, string method, params object[] args)
    {
        T ret = defaultValue;
        try
        {
            // Static calls go through the class handle, while UtilMethod calls instance methods on
            // util_object.
            ret = util_class.CallStatic<T>(method, args);
        }
        catch (System.Exception)
        {
            ret = defaultValue;
        }
        return ret;
    }

    /// <summary>
    /// 调用帮助类的方法
    /// </summary>
    /// <typeparam name="T">方法返回的类型</typeparam>
    /// <param name="defaultValue">异常时候的默认返回类型</param>
    /// <param name="method">方法名</param>
    /// <param name="args">args</param>
    /// <returns>方法返回的结果</returns>
    private T UtilMethod<T>(T defaultValue, string method, params object[] args)
    {
        T ret = defaultValue;
        try
        {
            ret = util_object.Call<T>(method, args);
        }
        catch (System.Exception)
        {
            ret = defaultValue;
        }
        return ret;
    }

    //调用帮助类没有返参的方法
    public void UtilMethodVoid(string method, params object[] args)
    {
        try
        {
            util_object.Call(method, args);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message + ", method:" + method);
        }
    }
    //调用帮助类没有返参方法
    public void UtilMethodVoidNoParam(string method)
    {
        try
        {
            util_object.Call(method);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message + ", method:" + method);
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public int OnExit()
    {
        Debug.LogError("ExitGame");
        // Returns 0 when the call fails.
        return UtilMethod<int>(0, "ExitGame");
    }

    /// <summary>
    /// 开启震动
    /// </summary>
    /// <param name="millisecond"></param>
    public void OnVibrate(int millisecond)
    {
        UtilMethodVoid("Vibrate", millisecond);
    }

    /// <summary>
    /// 开启广告
    /// </summary>
    /// <param name="adId"></param>
    public void sendAD(int adId)
    {
        // The int result is discarded, and a failed call is swallowed without logging.
        UtilMethod<int>(0, "sendAD", adId);
    }

    public bool ShowAdButton()
    {
        // The Java method reports an int; 1 means show, and any other value, or a failed call
        // falling back to 0, gives false.
        return UtilMethod<int>(0, "ShowAdButton") == 1;
    }
}
