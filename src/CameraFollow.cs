using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Transform target;
    public float smoothTime = 0.5f;
    public Vector3 offset;
    /// <summary>
    /// SmoothDamp keeps its state here between frames.
    /// </summary>
    private Vector3 velocity;

    // Use this for initialization
    void Start () {
		
	}
	

    /// <summary>
    /// LateUpdate runs after all Updates, so the target has already moved this frame.
    /// </summary>
    void LateUpdate()
    {
        // Change the target (Smooth Damp) Position between two Points (Update and LateUpdated after Target moved) in a Smooth Time

        Vector3 targetPosition = target.position + offset;
        Vector3 smoothPosition = Vector3.SmoothDamp( transform.position , targetPosition , ref velocity , smoothTime );

        transform.position = smoothPosition;

    }


}
