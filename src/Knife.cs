/*
 * Controls one thrown knife. It waits briefly after spawning, eases toward its launch height,
 * flies upward on a click or Space, and then reacts to whatever trigger it enters. Shoot acts as a
 * lock: while it is true, Update does nothing, which blocks input during the spawn delay, in
 * flight and after Die. Sticking in a trunk spends a life, adds a point and has the controller
 * start its TimeToSpawn coroutine. Touching a knife that has no parent ends play and offers a
 * revive.
 */
using System.Collections;
using UnityEngine;

public class Knife : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D player2d;

    public bool Shoot;
    public float offsetPosition;

    [HideInInspector]
    public bool setPosition;
    public float speed = 35;

    [HideInInspector]
    public float KnifePosition = -3.0101f;
    /// <summary>
    /// False until the first Update starts the spawn delay, and true from then on.
    /// </summary>
    bool isDone;

    void Awake()
    {
        player2d = gameObject.GetComponent<Rigidbody2D>();
    }

    void Start()
    {

    }

    void Update()
    {
        if (Shoot)
        {
            return;
        }

        if (!Shoot)
        {
            // Runs on the first frame only. It locks Shoot, and Wait unlocks it 0.1 s later.
            if(!isDone)
            {
                Shoot = true;
                StartCoroutine(Wait());
                return;
            }

            if(Input.GetMouseButtonDown(0)|| Input.GetKeyDown(KeyCode.Space))
            {
                // Throws only while the controller reports play. The upward velocity carries the
                // knife into a trunk's trigger.
                if(GameController.instance.isPlaying)
                {
                    setPosition = false;
                    player2d.velocity = new Vector2(0, speed);
                    Shoot = true;
                    AudioManager.instance.PlaySound("KnifeThrow");
                }
            }

            if(setPosition)
            {
                Vector2 NewPosition = new Vector2(0,KnifePosition);
                // Moves 10 * deltaTime of the remaining gap per frame, 20% at 50 frames a second.
                transform.position = Vector2.Lerp(transform.position, NewPosition, 10f * Time.deltaTime);
            }

            // Exact float comparison: on any frame where y differs from KnifePosition, easing
            // stays on and the method returns early. Only an equal y clears setPosition and Shoot.
            if (transform.position.y != KnifePosition)
            {
                setPosition = true;
                return;
            }
            else
            {
                setPosition = false;
                Shoot = false;
            }
        }
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable ties Die to the controller's death event
    /// only while this object is active.
    /// </summary>
    void OnEnable()
    {
        GameController.instance.OnDietime += Die;
    }

    void OnDisable()
    {
        GameController.instance.OnDietime -= Die;
    }

    IEnumerator Wait()
    {
        isDone = true;
        yield return new WaitForSeconds(0.1f);
        Shoot = false;
        yield break;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "WoodenBox")
        {
            player2d.velocity = new Vector2(0, 0);

            // World position is kept so the knife stays where it hit, and it then turns with the
            // trunk. Trunk.ClearTrunk later finds it among the container's children.
            gameObject.transform.SetParent(col.gameObject.GetComponent<Trunk>().SwordsContainer.transform, true);
            col.gameObject.GetComponent<Trunk>().swords.Add(gameObject);

            gameObject.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y - offsetPosition);
            gameObject.transform.localScale = new Vector3(1f, 1f, 0f);
            PlayAnim(col.gameObject, "Hit");

            // Marks that no knife is ready; BossFightConfig.waitforknife waits for this reference
            // to be set again.
            GameController.instance.GameControllerMenu.knife = null;

            GameController.instance.RemoveLife();
            GameController.instance.UIManagerMenu.GameplayMenu.currentScore++;
            GameController.instance.StartCoroutine("TimeToSpawn");
            AudioManager.instance.PlaySound("TrunkHit");
        }
        else if (col.tag == "Player")
        {
            // A knife with a parent is one already stuck in a trunk, so it ignores contact. Only
            // the flying, unparented knife ends play.
            if (player2d.transform.parent != null)
            {
                return;
            }
            else
            {
                AudioManager.instance.PlaySound("KnifeHit");
                GameController.instance.isPlaying = false;
                GameController.instance.GameControllerMenu.gps.ReviveShow();
            }
        }
        else if(col.tag == "Cherry")
        {
            // The hit cherry is released from its parent and becomes a falling, spinning body, and
            // the cherry total rises by one. DeadZone later destroys it.
            var cRB = col.GetComponent<Rigidbody2D>();
            cRB.gravityScale = 4;
            cRB.velocity = new Vector2(2,0);
            cRB.bodyType = RigidbodyType2D.Dynamic;
            cRB.AddTorque(50);
            col.transform.parent = null;
            GameController.instance.GameControllerMenu.Cherries += 1;
        }

        // Checked separately from the chain above. The game-over screen name is stored, this knife
        // is destroyed, and the saved Score is raised when it is not above the current score. For
        // example, saved 12 and current 15 stores 15. With no saved key, HighScore is used for the
        // comparison.
        if(col.tag == "DeathZone")
        {
            PlayerPrefs.SetString("CurrentUI", GameController.instance.UIManagerMenu.GameOverMenu.GameOver.name);
            GameController.instance.UIManagerMenu.GameOverMenu.OnGameOver = true;
            Destroy(gameObject);

            if (PlayerPrefs.GetInt("Score", GameController.instance.UIManagerMenu.GameplayMenu.HighScore) <= GameController.instance.UIManagerMenu.GameplayMenu.currentScore)
            {
                PlayerPrefs.SetInt("Score", GameController.instance.UIManagerMenu.GameplayMenu.currentScore);
            }
            else if (PlayerPrefs.GetInt("Score", GameController.instance.UIManagerMenu.GameplayMenu.HighScore) >= GameController.instance.UIManagerMenu.GameplayMenu.currentScore)
            {
                return;
            }
        }
    }
    /// <summary>
    /// Requires an Animator on obj and sets the named bool on it to true.
    /// </summary>
    public void PlayAnim(GameObject obj, string animName)
    {
        Animator anim = obj.GetComponent<Animator>();
        anim.SetBool(animName, true);
    }

    /// <summary>
    /// Invoked through the controller's OnDietime. It turns the knife into a dynamic body that
    /// falls and spins, and sets Shoot so Update ignores any further input.
    /// </summary>
    public void Die()
    {
        player2d.gravityScale = 5;
        player2d.velocity = new Vector2(0, 0);
        player2d.bodyType = RigidbodyType2D.Dynamic;
        player2d.AddTorque(150);
        Shoot = true;
        Debug.LogError("GameOver...........");
    }
}
