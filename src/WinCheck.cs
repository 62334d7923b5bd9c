/*
 * Drives the car's wheels and ends the run on trigger contact. While the shared static start flag
 * is true, each frame adds spin to both wheel bodies. Touching loseArea or winArea reports the
 * result to Game.Complete, plays a sound, stops the engine audio and clears start.
 */
using UnityEngine;


public class WinCheck : MonoBehaviour {

	public Game finish;
	public static bool start;
	public Rigidbody2D backwheel;
	private float speed;
	public Rigidbody2D wheel;
	public GameObject cam;
	public Vector3 startpos;
	public GameObject lvl;
	public float begin;
	public GameObject scndback;

	/// <summary>
	/// The stars passed on a win depend only on the chosen car: Retro gives 1, Nature 2, Truck 3
	/// and anything else 0.
	/// </summary>
	int stars {
		get {
			switch (Levels.car) {
			case "Retro":
				return 1;
			case "Nature":
				return 2;
			case "Truck":
				return 3;
			default:
				return 0;
			}
		}
	}

	// Use this for initialization
	void Start () {
		speed=500;
		finish=GameObject.Find("Main Camera").GetComponent<Game>();
		cam=GameObject.Find("Main Camera");
		wheel=GameObject.Find("wheel").GetComponent<Rigidbody2D>();
		backwheel=GameObject.Find("backwheel").GetComponent<Rigidbody2D>();
		lvl=GameObject.FindWithTag ("level");
		begin=lvl.transform.position.x;
		scndback=GameObject.Find ("scndback");
		startpos=cam.transform.position;
	}

	// Update is called once per frame
	void Update () {
		if(start) {

			// With speed 500, the back wheel gains -100 and the front wheel -400 angular velocity
			// every frame, so spin keeps growing instead of holding steady.
			backwheel.angularVelocity += -speed * 0.2f;
			wheel.angularVelocity += -speed * 0.8f;
		}
	}

	void OnTriggerEnter2D (Collider2D coll) {
		if(coll.name=="loseArea" && Time.timeScale > 0) {
			finish.Complete(false, 0);
			GameObject.Find("crash").GetComponent<MSound>().play();
			GameObject.Find("engine").GetComponent<MSound>().GetComponent<AudioSource>().Stop();
			start=false;
		}
		if(coll.name=="winArea" && Time.timeScale > 0) {
			GameObject.Find ("engine").GetComponent<MSound>().GetComponent<AudioSource>().Stop();
			GameObject.Find("brake").GetComponent<MSound>().play();
			finish.Complete (true, stars);
			start=false;
		}
	}
}
