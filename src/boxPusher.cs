/*
 * Drives a pusher that, after Move is called, eases its local height toward -3 and, once below
 * -2.6, eases back to where it started.
 */
using UnityEngine;


public class boxPusher : MonoBehaviour {

	public Vector3 startPos;
	public Vector3 endPos;

	public bool move;
	// Use this for initialization
	void Start () {
		startPos = transform.localPosition;
		move = false;
		endPos = transform.localPosition;
		endPos.y = -3f;
	}
	
	// Update is called once per frame
	void Update () {
		if(move){
			transform.localPosition = Vector3.Slerp(transform.localPosition, endPos, 3 * Time.deltaTime);	
		}else{
			transform.localPosition = Vector3.Slerp(transform.localPosition, startPos ,3 * Time.deltaTime);	
		}
		// Slerp with fraction 3 * deltaTime only approaches -3, so the return starts at -2.6.
		if(transform.localPosition.y <= -2.6f){
			move = false;
		}
	}
	public void Move(){
		move=true;
	}
}
