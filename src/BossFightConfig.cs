/*
 * Drives the boss-fight banner. On creation it caches the Text under the title image and plays the
 * boss sound. Every frame it restyles the banner from the controller's boss type: normal bosses
 * hide it, while rare and legendary bosses tint it and set its label. BFAwake hides the knife once
 * one exists. BFEnd shows the stage text and the knife again, clears the knife's Shoot lock and
 * destroys this banner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BossFightConfig : MonoBehaviour
{
    public Image title;

    Text titleText;

    public Color Rare;
    public Color Legendary;

    void Awake()
    {
        titleText = title.GetComponentInChildren<Text>();
        AudioManager.instance.PlaySound("BossFight");
    }

    void Update()
    {
        if (GameController.instance.GameControllerMenu.BossType == _GameController._bossType.Normal)
        {
            title.gameObject.SetActive(false);
            titleText.text = string.Empty;
        }
        else 
            if(GameController.instance.GameControllerMenu.BossType == _GameController._bossType.Rare)
            {
                title.color = Rare;
                titleText.text = "RARE";
            }
            else if (GameController.instance.GameControllerMenu.BossType == _GameController._bossType.Legendary)
            {
                title.color = Legendary;
                titleText.text = "LEGENDARY";
            }
    }

    public void BFAwake()
    {
        StartCoroutine(waitforknife());
    }

    IEnumerator waitforknife()
    {
        // Polls across frames because the controller's knife is set to null when a knife sticks,
        // and stays null until the next one is set.
        yield return new WaitUntil(() => GameController.instance.GameControllerMenu.knife != null);
        GameController.instance.GameControllerMenu.knife.SetActive(false);
    }

    public void BFEnd()
    {
        GameController.instance.UIManagerMenu.GameplayMenu.level.Stage.gameObject.SetActive(true);
        GameController.instance.GameControllerMenu.knife.SetActive(true);
        // Knife.Update returns at once while Shoot is true, so clearing it lets the knife take
        // input again.
        GameController.instance.GameControllerMenu.knife.GetComponent<Knife>().Shoot = false;
        Destroy(this.gameObject);
    }
}
