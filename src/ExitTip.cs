/*
 * A quit prompt: confirm calls Application.Quit and then hides the panel, while cancel only hides
 * it.
 */
using UnityEngine;

public class ExitTip : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void Btn_OnSureClick()
    {
        Application.Quit();
        this.gameObject.SetActive(false);
    }

    public void Btn_OnCancelClick()
    {
        this.gameObject.SetActive(false);
    }
}
