/*
 * Moves its object in a staircase, switching between +Z and +X every 2 units travelled. Start
 * stores FinPos X and Z halved after truncation, so (7, 0, 4) gives 3 and 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeleportationMove : MonoBehaviour {
	public Vector3 FinPos;
	public int smX;
	public int smY;
	public List<Vector3>ListPos = new List<Vector3>();
	float dist;
	Vector3 dir = Vector3.forward;
	public float speed = 1;

	void Start () {
		smX = ((int)FinPos.x)/2;
		smY = ((int)FinPos.z)/2;
	}

	void FixedUpdate () {
		transform.position +=  dir * speed * Time.deltaTime;
		dist += speed * Time.deltaTime;
		if (dist >= 2) {
			dist = 0;
			if(dir == Vector3.forward){
				dir = Vector3.right;
			}else{
				dir = Vector3.forward;
			}
		}
	}
}
