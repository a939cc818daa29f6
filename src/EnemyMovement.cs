/*
 * Chases the player while it is inside this enemy's trigger circle and not standing in light. It
 * accelerates up to a cap and grows its trigger radius while the chase lasts. When the player
 * leaves, it waits returnDelay seconds and then walks back to its spawn point. The speed cap and
 * base radius rise with GameManager's round. Direction and speed are fed to the Animator each
 * move.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

    public float maxSpeed = 4f;
    public float timeZeroToMax = 1f;
    public float rangeUp = 2f;
    public float baseRange;
    public Transform target;
    public float moveY,moveX;
    public bool moveOnY;
    private CircleCollider2D col;
    private float speed;
    private float accelRatePerSec;
    private Vector3 spawnPoint;
    private float returnDelay = 5f;
    private float lastTimestamp;
    private float startMaxSpeed, startRange;
    private bool returnToSpawn;
    private Animator anim;

    // Use this for initialization
    void Awake () {

        speed = 0;
        // Fixed from the inspector maxSpeed, so later rounds raise the cap but take longer to
        // reach it: with 4 and 1 the rate is 4/s², and a round-2 cap of 5 takes 1.25 s.
        accelRatePerSec = maxSpeed / timeZeroToMax;
        startMaxSpeed = maxSpeed;
        spawnPoint = this.transform.position;
    }

    void Start(){
        col = GetComponent<CircleCollider2D>();
        // Read here rather than in Awake; Update rescales baseRange from it every frame.
        baseRange = startRange = col.radius;
        anim = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {

        maxSpeed = startMaxSpeed + GameManager.Instance.round * .5f;
        baseRange = startRange + GameManager.Instance.round * .2f;
        
        // While a target is set but the player is lit, returnToSpawn is false, so the enemy stands
        // still.
        if (target != null && GameManager.Instance.playerVisible && !GameManager.Instance.gameOver){
            Move(target.position);
        }

        else if (returnToSpawn && !GameManager.Instance.gameOver && Time.time - lastTimestamp >= returnDelay){
            Move(spawnPoint);
        }

        if (GameManager.Instance.gameOver)
        {
            anim.SetBool("GameOver",true);
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player"){
            
            target = other.gameObject.GetComponent<Transform>();
            // Widens detection during the chase; exit resets the radius to the round-scaled
            // baseRange, e.g. 1 + 3 × 0.2 = 1.6 in round 3.
            col.radius += rangeUp;
            returnToSpawn = false; 
        }          
          
    }    
    
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player"){

            target = null;
            col.radius = baseRange;
            speed = 0;
            returnToSpawn = true;
            lastTimestamp = Time.time;
            anim.SetFloat("Speed", speed);            
        }        

    }

    void Move(Vector3 targetPosition)
    {
        
        speed += accelRatePerSec * Time.deltaTime;
        speed = Mathf.Min(speed, maxSpeed);
       
        // MoveTowards never overshoots, so the equality check below is reached on arrival.
        transform.position = Vector2.MoveTowards(transform.position , targetPosition , speed * Time.deltaTime );          
            
        if (transform.position == targetPosition)
        {
            speed = 0;            
        }

        anim.SetFloat("Speed", speed);
        CalculateDirection(targetPosition);
    }

    void CalculateDirection(Vector3 targetPosition)
    {

        moveX = transform.position.x >= targetPosition.x ?  -1 :  1 ;
        moveY = transform.position.y >= targetPosition.y ?  -1 :  1 ;

        // Picks the dominant axis; ties go to Y. For example, dx = 3 and dy = 1 gives horizontal
        // movement only.
        moveOnY = Mathf.Abs(targetPosition.x-transform.position.x) > Mathf.Abs(targetPosition.y-transform.position.y) ? false : true;
        if (moveOnY) moveX = 0;
        else moveY = 0;

        anim.SetFloat("MoveX",moveX);
        anim.SetFloat("MoveY",moveY);
        anim.SetBool("MoveOnY",moveOnY);
    }
}
