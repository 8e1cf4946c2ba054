/*
 * Opens a link and pays a one-time 50-cherry reward. The paid flag is stored in PlayerPrefs under
 * this GameObject's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Visit2Earn : MonoBehaviour
{
    public GameObject Coins;

    public string URL;

    void Update()
    {
        // Once the flag is 1, the coin marker stays hidden on every frame.
        if (PlayerPrefs.GetInt(gameObject.name)==1)
        {
            Coins.SetActive(false);
        }
    }

    public void EarnByVisit ()
    {
        // The link opens on every click, but only the first one pays.
        Application.OpenURL(URL);

        // A missing key reads as 0, meaning not yet rewarded. Renaming the object resets the
        // reward.
        if (PlayerPrefs.GetInt(gameObject.name)==0)
        {
            GameController.instance.GameControllerMenu.Cherries+=50;
            PlayerPrefs.SetInt(gameObject.name,1);


            GameObject reward = Instantiate(GameController.instance.UIManagerMenu.MainMenu.rewardPrefab);
            reward.transform.SetParent(GameController.instance.UIManagerMenu.MainMenu.rewardUIContainer.transform, false);
            reward.GetComponent<Text>().text = "+50";
        }
    }
}
