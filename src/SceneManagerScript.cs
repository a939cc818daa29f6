using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagerScript : MonoBehaviour {
	
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (GameManager.Instance.gameOver){
            Invoke("GameOver",2.0f);

         }
	}

    /// <summary>
    /// Reloads the active scene by build index, so its objects start over.
    /// </summary>
    void GameOver()
    {        
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
	
}
