using UnityEngine;

public class LightScript : MonoBehaviour {

    private Transform lightSprite;
    private CircleCollider2D col;
	
    // Use this for initialization
    void Start () {
		
	}
	
    // Update is called once per frame
    void Update () {
		
	}

	/// <summary>
	/// A counter rather than a bool, so the player stays hidden in overlapping lights until leaving
	/// all of them.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player")
            GameManager.Instance.playerInLight++;
	}

    void OnTriggerExit2D(Collider2D other)
	{
        if (other.gameObject.tag == "Player")
            GameManager.Instance.playerInLight--;
	}



}
