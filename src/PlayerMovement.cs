/*
 * Moves the player toward the Target that GameManager picked from a click. Each click while a
 * target exists adds speedUp. Every other frame subtracts speedDown, and both are clamped between
 * minSpeed and maxSpeed. Reaching the target clears it and stops the player.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    public Transform target;
    public float speedUp = 10f;
    public float speedDown = 1f;
    public float maxSpeed = 20f;
    public float speed;
    public float minSpeed;    
    public float moveY,moveX;
    public bool hasTarget;
    public bool moveOnY;
    private Animator anim;



    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {

        if (GameManager.Instance.gameOver)
        {
            speed = 0;
            // With minSpeed at its default 0, the clamps below then hold speed at 0.
            maxSpeed = 0;
            anim.SetBool("GameOver", true);
        }


        if (Input.GetMouseButtonDown(0) && target != null)
        {            
            // The decay is per frame, not per second: from 0, a click gives 10, then 9, 8, 7 on
            // the following frames.
            speed = Mathf.Clamp(speed + speedUp, minSpeed, maxSpeed);            
            anim.SetFloat("Speed", speed);
        } else {
            speed = Mathf.Clamp(speed - speedDown, minSpeed, maxSpeed);
            anim.SetFloat("Speed", speed);            
        }

        if (target != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);         
			// MoveTowards does not overshoot, so exact arrival ends the move.
			if (transform.position == target.position)
            {
                target = null;
                speed = 0;
            }
        }

        CalculateDirection();
    }

    void CalculateDirection()
    {
        if (target != null)
        {
            moveX = transform.position.x >= target.position.x ? -1 : 1;
            moveY = transform.position.y >= target.position.y ? -1 : 1;

            // Same dominant-axis rule as the enemy, with ties going to Y; the Animator keeps its
            // last values once the target is null.
            moveOnY = Mathf.Abs(target.position.x - transform.position.x) > Mathf.Abs(target.position.y - transform.position.y) ? false : true;
            if (moveOnY) moveX = 0;
            else moveY = 0;

            anim.SetFloat("MoveX", moveX);
            anim.SetFloat("MoveY", moveY);
            anim.SetBool("MoveOnY", moveOnY);
        }
    }   
}
