/*
 * Single shared hub whose public flags are read and written by the enemies, the player, the
 * checkpoints and the lights. Each frame it refreshes the round label and derives visibility from
 * the light count. Escape toggles the pause menu, which freezes time. A left click raycasts for
 * Target-tagged colliders and hands the hit to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public static GameManager Instance { get; private set; }
    public GameObject player;
    public Camera cam;
    public bool playerVisible = true;
    public bool gameOver;
    public bool nextRoundReady;

    public int playerInLight;
    public float round;

    public Transform target;
    public Text roundText;
    public GameObject menu;
    public PlayerMovement playerTarget;
    public bool isMenuActive = true;
    private float rayLength = 15.0f;


    void Awake()
    {
        // The first instance wins; any later one destroys its whole GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy (this.gameObject);
            
        }
    }

     void Start()
    {
        playerTarget = player.GetComponent<PlayerMovement>();
    }

    // Update is called once per frame
    void Update () {
        roundText.text = "Round: " + round;

        // The count is kept by LightScript enter/exit, so overlapping lights nest and the player
        // is visible only at zero.
        playerVisible = playerInLight > 0 ? false:true ;

	    if (Input.GetKeyDown("escape"))
        {
            StartMenu();
        }

        // The menu starts active, so play begins paused at timeScale 0.
        if (isMenuActive)
        {
            menu.SetActive(isMenuActive);
            Time.timeScale = 0;
        }
        else
        {
            menu.SetActive(false);
            Time.timeScale = 1;
        }

        if (Input.GetMouseButtonDown(0))
        {
            
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] hit = Physics2D.GetRayIntersectionAll(ray,rayLength);
            // If several Target colliders are hit, the last one in the array becomes the target.
            foreach(var h in hit){
                if(h.collider.gameObject.tag == "Target")
                {
                    target = h.collider.gameObject.transform;
                    playerTarget.target = target;
                    Debug.Log("TARGET Hit");                    
                }
            }
        }     


	}

    public void StartMenu()
    {        
        isMenuActive = !isMenuActive;
    }

    public void ExitGame()
    {
        Application.Quit();
        Debug.Log("Exit");
    }
}
