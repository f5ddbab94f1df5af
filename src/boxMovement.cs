/*
 * Moves one spawned box along one of eight paths of waypoints and hands it to the queue manager
 * partway along. Start picks the path, fills the waypoint and pusher arrays, and puts the box in
 * startLane. Update either steps toward the current waypoint or, while rotate is set, orbits the
 * Rotator object. Entering a path's named waypoint triggers advances the target. Touching another
 * box sets step to 0, which stalls this box behind it until the trigger exit resumes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class boxMovement : MonoBehaviour {

	public float moveSpeed;
	public float step;
	public float moveConstant;
	public GameObject path;
	public Transform[] wayPoints;
	public int moveTowardsWaypoint;
	public bool rotate;
	public bool wrongBox;
	public GameObject rotator180;
	public GameObject[] boxPusherObjs;
	public int children;
	public int pathNumber;
	private bool move;
	public GameObject nextBox;
	public bool nextBoxDetermined;
	public queueManager queue;
	// Use this for initialization
	void Start () {
		queue = GameObject.FindGameObjectWithTag("queueManager").GetComponent<queueManager>();
		nextBoxDetermined = false;
		moveConstant = 4f;
		// boxNo is static, so the count is shared by every box.
		boxNo+=1;
		Debug.Log(boxNo);
		// Stripping the clone suffix lets selectpath match "BinBox" and read the path digit from
		// the last character, so a name ending in 3 gives path 3.
		name = name.Replace("(Clone)",string.Empty);
		move = true;
		moveTowardsWaypoint = 0;
		Debug.Log ("select path");
		selectpath ();
		Debug.Log ("path selected");
		children = path.transform.childCount;
		// Child order of the path is waypoint order, and wayPoints must already hold at least as
		// many slots as the path has children.
		for(int i = 0; i < children; i++){
			wayPoints[i] = path.transform.GetChild(i);
		}
		Debug.Log ("waypoints assigned");

		rotator180 = GameObject.Find("Rotator");
		Debug.Log ("rotator assigned");
		string boxPusherName = "boxPusher";
		// Pushers are found by the tags boxPusher1 to boxPusher8, so pusher i+1 sits at index i,
		// matching pathNumber-1 later.
		for(int i=0; i < 8; i++){
			boxPusherObjs[i] = GameObject.FindGameObjectWithTag(boxPusherName+(i+1).ToString());
		}
		Debug.Log ("box Pusher Tags Assigned");
		queue.startLane.Add(this.gameObject);
		Debug.Log ("Added to startLane");

	}
	
	// Update is called once per frame
	void Update () {
		if(move){
			// Distance per frame is step * deltaTime * 4, so step 0 halts the box without clearing
			// move.
			moveSpeed = step * Time.deltaTime * moveConstant;
			if(!rotate){
				transform.position = Vector3.MoveTowards(transform.position, wayPoints[moveTowardsWaypoint].transform.position, moveSpeed);
			}
			if(rotate){
				// Orbits about the downward axis at 100 * step degrees per second.
				transform.RotateAround(rotator180.transform.position, Vector3.down, 100 * Time.deltaTime * step);
			}
			// Within 0.5 units of the last waypoint the box stops for good.
			if(Vector3.Distance(transform.position, wayPoints[wayPoints.Length-1].transform.position) < 0.5f){
				move=false;
			}
		}
	}

	/// <summary>
	/// Only the first box touched is recorded; the box goes kinematic and halts until that same box
	/// separates.
	/// </summary>
	void OnCollisionEnter(Collision colObj)
	{
		if(colObj.gameObject.tag == "box" && !nextBoxDetermined){
			nextBoxDetermined = true;
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			step=0;
			nextBox = colObj.gameObject;
		}
	}

	/// <summary>
	/// Turns physics back on but leaves step at 0; movement resumes only when OnTriggerExit
	/// restores step.
	/// </summary>
	void OnCollisionExit(Collision colObj){
		if(colObj.gameObject.tag =="box" && colObj.gameObject == nextBox){
			nextBoxDetermined = false;
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			Debug.Log("Box Should Move");
				
		}
	}

	void OnTriggerExit(Collider colObj){


		if(colObj.gameObject.tag =="box" && colObj.gameObject == nextBox){
			nextBoxDetermined = false;
			// Resumes at a fixed step of 1.5, whatever step was before.
			step = 1.5f;
			
		}
	}

	void OnTriggerStay(Collider colObj){

		if(colObj.gameObject.tag =="box" && nextBoxDetermined && colObj.gameObject == nextBox){
			nextBoxDetermined = true;
			step=0;
			nextBox = colObj.gameObject;

		}
	}

	void OnTriggerEnter(Collider colObj){
		
		
		if(colObj.gameObject.tag =="box" && !nextBoxDetermined){
			nextBoxDetermined = true;
			step = 0;
			nextBox = colObj.gameObject;
		}

		// A waypoint counts only when its parent has this box's path name, so waypoints of other
		// paths are passed through.
		if(colObj.gameObject.name == "Waypoint1"  && colObj.transform.parent.name == path.name){
			moveTowardsWaypoint = 1;
			// From Waypoint1 until Waypoint4 the box orbits the rotator instead of moving toward a
			// waypoint.
			rotate = true;	
		}else if(colObj.gameObject.name == "Waypoint2"  && colObj.transform.parent.name == path.name){
			moveTowardsWaypoint = 2;
		}else if(colObj.gameObject.name == "Waypoint3"  && colObj.transform.parent.name == path.name){
			moveTowardsWaypoint = 3;
		}else if(colObj.gameObject.name == "Waypoint4"  && colObj.transform.parent.name == path.name){
			moveTowardsWaypoint = 4;
			rotate = false;
			// Yaw is snapped to 270 to undo whatever angle the orbit left.
			transform.eulerAngles = new Vector3(transform.eulerAngles.x,270,transform.eulerAngles.z);
		}else if(colObj.gameObject.name == "Waypoint5"  && colObj.transform.parent.name == path.name){
			moveTowardsWaypoint = 5;
			StartCoroutine(ChangeAnglesForSlope());
			// pathNumber runs from 1 to 8, so pathNumber-1 selects both the pusher and the queue
			// slot for this path.
			boxPusherObjs[pathNumber-1].GetComponent<boxPusher>().Move();

			queue.AddToQueue(pathNumber-1,this.gameObject);
			queue.startLane.Remove(this.gameObject);
			queue.endLane.Add(this.gameObject);
			Debug.Log("Added to Queue");

			
		}else if(colObj.gameObject.name == "Waypoint6"  && colObj.transform.parent.name == path.name){
			Debug.Log("Box added to path");
			moveTowardsWaypoint = 6;
			Debug.Log("Box should move to path");
		}else if(colObj.gameObject.name == "Waypoint7"  && colObj.transform.parent.name == path.name){
			// Sets the box's final pose and stops it at the end of the path.
			transform.eulerAngles = new Vector3(270,180,270);
			step = 0;
			move = false;
		}
	}
	IEnumerator ChangeAnglesForSlope(){
		transform.eulerAngles = new Vector3(295,0,270);
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Bin boxes and wrong boxes get a random path from 1 to 8; any other box takes the digit at
	/// the end of its name. Spawner sets wrongBox right after Instantiate, before Start runs, so
	/// the flag is already set here.
	/// </summary>
	void selectpath(){
		if(name == "BinBox"){
			pathNumber = Random.Range(1, 9);
		}else if(wrongBox){
			pathNumber = Random.Range (1, 9);
		}else
			pathNumber = int.Parse(name[name.Length-1].ToString());
		//everything above will find the path number for this specific box
		//Now, assign the game object for the path based on the path Number found above
		
		path = GameObject.FindGameObjectWithTag("Path"+pathNumber.ToString());
	}

	IEnumerator moveBox(){
		yield return new WaitForSeconds(1);
	}
	private static int boxNo;

}
