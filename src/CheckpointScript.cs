/*
 * Disarms the round advance: a Player entering this trigger clears nextRoundReady.
 */
using UnityEngine;

public class CheckpointScript : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
		{
			GameManager.Instance.nextRoundReady = false;
		}

    }
}
