using UnityEngine;

public class FinishScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Counts a round only if the checkpoint armed it, then disarms it so one pass counts once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player" && GameManager.Instance.nextRoundReady)
        {
            GameManager.Instance.round++;
            GameManager.Instance.nextRoundReady = false;
        }

    }
}
