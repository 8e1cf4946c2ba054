/*
 * Fills a notification card's title, description, thumbnail and thumbnail background tint from the
 * caller's values.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour {

    public Text title;
    public Text desc;
    public Image thumbnail;
    public Image thumbnailbg;

    public void Initialise(Sprite thumb, string titl, string des, Color col)
    {
        thumbnail.sprite = thumb;
        title.text = titl;
        desc.text = des;
        thumbnailbg.color = col;

    }
}
