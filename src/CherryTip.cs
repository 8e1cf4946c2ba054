/*
 * A tip panel whose confirm button only hides its own GameObject.
 */
using UnityEngine;

public class CherryTip : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void Btn_OnSureClick()
    {
        this.gameObject.SetActive(false);
    }
}
