/*
 * Holds two popup tips: one for gaining cherries and one for exiting. The tips are shown one at a
 * time through a static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipControl : MonoBehaviour
{
    public GameObject _cherryTipGo;

    public GameObject _exitTipGo;

    public static TipControl Instance;

    private void Awake()
    {
        // Whichever TipControl wakes last becomes Instance.
        Instance = this;
    }

    private void OnEnable()
    {

        // Both tips start hidden each time the control is enabled.
        _cherryTipGo.SetActive(false);

        _exitTipGo.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    ///  获得樱桃提示
    /// </summary>
    public void ShowCherryTipGo()
    {
        _cherryTipGo.SetActive(true);
        // Showing one tip hides the other, so at most one is visible after either Show call.
        _exitTipGo.SetActive(false);

    }

    /// <summary>
    /// 退出提示
    /// </summary>
    public void ShowExitTipGo()
    {
        Debug.LogError("unity退出.............");
        _exitTipGo.SetActive(true);
        _cherryTipGo.SetActive(false);
    }
}
