/*
 * A trigger that destroys any object tagged Player, Empty or Cherry on entry; other tags pass
 * untouched.
 */
using UnityEngine;

public class DeadZone : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Empty" || col.gameObject.tag == "Cherry")
        {
            Destroy(col.gameObject);
        }
    }
}
