using UnityEngine;

public class SetTarget : MonoBehaviour {

    public GameObject isActive;
    private Transform target;
	
    // Use this for initialization
    void Start () {
		target = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
        
        // Marks only the chosen target. Before the first click, markers stay as placed.
        if(GameManager.Instance.target != null)
        {
            isActive.SetActive(GameManager.Instance.target == target);
        }		
	}
}
