/*
 * Scales a sprite background every frame to fit the main orthographic camera's view. Update runs
 * the width fit and then the height fit. Both set the same uniform localScale, so the height fit
 * overwrites the width result, and the sprite ends each frame matching the camera's height.
 */
using UnityEngine;

public class BG_Scaler : MonoBehaviour
{
    void Update()
    {
        fitCameraWidth();
        fitCameraHeight();
    }

    void fitCameraWidth()
    {
        SpriteRenderer sr = (SpriteRenderer)GetComponent("Renderer");
        if (sr == null)
        {
            return;
        }
 
        sr.sprite.texture.filterMode = FilterMode.Point;
        double spriteWidthInUnits = sr.sprite.bounds.size.x;
        double worldScreenHeightInUnitsCam = Camera.main.orthographicSize * 2.0;
        // Turns the visible height into width through the screen aspect. For example, orthographic
        // size 5 gives a height of 10 units, and at 1920x1080 the width is 10 / 1080 * 1920 ≈ 17.8
        // units.
        double worldScreenWidthInUnits = (worldScreenHeightInUnitsCam / Screen.height) * Screen.width;
        this.transform.localScale = new Vector2(1f, 1f) * (float)(worldScreenWidthInUnits / spriteWidthInUnits);
    }

    void fitCameraHeight()
    {
        SpriteRenderer sr = (SpriteRenderer)GetComponent("Renderer");
        if (sr == null)
        {
            return;
        }
 
        sr.sprite.texture.filterMode = FilterMode.Point;
        double spriteHeightInUnits = sr.sprite.bounds.size.y;
        double worldScreenHeightInUnitsCam = Camera.main.orthographicSize * 2.0;
        this.transform.localScale = new Vector2(1f, 1f) * (float)(worldScreenHeightInUnitsCam / spriteHeightInUnits);
    }
}
