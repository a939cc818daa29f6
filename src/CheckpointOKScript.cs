/*
 * Arms the round advance: a Player entering this trigger sets nextRoundReady true.
 */
using UnityEngine;

public class CheckpointOKScript : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            GameManager.Instance.nextRoundReady = true;
        }

    }
    
}
