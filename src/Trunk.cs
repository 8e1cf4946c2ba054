/*
 * Runs a spinning target trunk. It rotates its rigidbody every frame, and when a countdown runs
 * out it picks a new speed: the base speed times a random entry of speeds. Stuck knives are
 * children of SwordsContainer, whose scale is clamped each frame. ClearTrunk flings every stuck
 * knife outward, destroys the trunk, has the controller spawn the next one, and advances the
 * stage, saving it when it is a new best.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trunk : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D rb2D;
    [HideInInspector]
    public GameObject SwordsContainer;
    [HideInInspector]
    public List<GameObject> swords;
    public List<float> speeds;
    [HideInInspector]
    public int spawns;
    /// <summary>
    /// CountDown falls by Time.timeScale each frame, so at normal speed 300 means 300 frames, and
    /// it stops falling while timeScale is 0.
    /// </summary>
    float currentspeed,CountDown = 300;
    public List<GameObject> SpawnPoints;

    [HideInInspector]
    public float speed = 200;

    void Awake()
    {
        rb2D = GetComponent<Rigidbody2D>();
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetBool("Spawn", true);
    }

    void Start()
    {
        currentspeed = speed;
    }

    void Update()
    {
        // Uses deltaTime, so a speed of 200 turns 200 degrees a second whatever the frame rate.
        rb2D.MoveRotation(rb2D.rotation + currentspeed * Time.deltaTime);

        CountDown -= Time.timeScale;

        if (CountDown <= 0)
        {
            // The int overload excludes its maximum, so index covers every entry, and speeds needs
            // at least one. For example, a speed of 200 with an entry of 0.5 gives 100.
            int index = Random.Range(0, speeds.Count);
            currentspeed = speed * speeds[index];
            CountDown = Random.Range(200, 500);

            // A stop, where the multiplier is 0, lasts 100 frames instead of the usual 200 to 499.
            if(currentspeed == 0)
            {
                CountDown = 100;
            }
        }

        SwordsScaling();
    }

    public void SwordsScaling()
    {
        foreach (Transform child in SwordsContainer.transform)
        {
            Vector3 maxScaleLimit = new Vector3(1, 1, 1);
            // A child is reset to (1, 1, 1) only when both x and y exceed 1. For example, (1.2,
            // 0.9) is left unchanged.
            if (child.localScale.x > maxScaleLimit.x)
            {
                if (child.localScale.y > maxScaleLimit.y)
                {
                    child.localScale = maxScaleLimit;
                }
            }
        }
    }

    public void ClearTrunk()
    {
        foreach (Transform child in SwordsContainer.transform)
        {
            // Removing the Knife script stops each child from acting as a knife as it is thrown
            // clear.
            Destroy(child.GetComponent<Knife>());
            child.gameObject.GetComponent<BoxCollider2D>().enabled = true;
            var SwordsRB = child.gameObject.GetComponent<Rigidbody2D>();
            SwordsRB.bodyType = RigidbodyType2D.Dynamic;
            // Knives right of centre fly left at 45–50 units/s, and the rest fly right. Each also
            // gets up to 1.5 units/s of random vertical speed and some spin.
            if (child.localPosition.x > 0)
            {
                SwordsRB.velocity = new Vector2(Random.Range(-45f, -50f), Random.Range(1.5f, -1.5f));
            }
            else if (child.localPosition.x <= 0)
            {
                SwordsRB.velocity = new Vector2(Random.Range(45f, 50f), Random.Range(1.5f, -1.5f));
            }

            SwordsRB.AddTorque(100);
        }

        // Detaching before Destroy keeps the flung knives in the scene, since destroying a parent
        // also destroys its children.
        SwordsContainer.transform.DetachChildren();
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetBool("Broke",true);
        spawns += 1;
        Destroy(gameObject);
        GameController.instance.spawnTrunk(spawns);
        GameController.instance.GameControllerMenu.BossCount += 1;
        GameController.instance.UIManagerMenu.GameplayMenu.level.stage += 1;

        // The stage is saved only when it beats the stored value, and GetInt returns 0 when no
        // Stage key exists.
        if (GameController.instance.UIManagerMenu.GameplayMenu.level.stage > PlayerPrefs.GetInt("Stage"))
        {
            PlayerPrefs.SetInt("Stage", GameController.instance.UIManagerMenu.GameplayMenu.level.stage);
        }
    }
}
