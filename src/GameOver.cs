using UnityEngine;

public class GameOver : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Only a physical collision with an enemy ends the game, not its sensing trigger.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
	{        
        if (collision.gameObject.tag == "Enemy")
        {
            Debug.Log("GameOver");
            GameManager.Instance.gameOver = true;            
        }        
	}
	
	void OnTriggerEnter2D(Collider2D collision)
    {

    }


}
