using UnityEngine;

public class SmoothFollow2D : MonoBehaviour
{
	public Transform target;
	public float y;
	public Camera camera;

	private Vector3 velocity = Vector3.zero;
	
	void Start()
	{
		// Throws at start if no object is tagged "car".
		target = GameObject.FindGameObjectWithTag("car").transform;
		camera = Camera.main;
	}
	
	void Update()
	{
		if(target){
			Vector3 anchorPosViewportPos = camera.WorldToViewportPoint (target.position);
			// Offsets the camera by the car's distance from the world point at 30% of the view's width
			// and 40% of its height, at the car's depth.
			Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3 (0.3f, 0.4f, anchorPosViewportPos.z));
			
			Vector3 destination = transform.position + delta;
			
			// With a smooth time of 0, this follows with effectively no lag.
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, 0F);
		}
	}
}
