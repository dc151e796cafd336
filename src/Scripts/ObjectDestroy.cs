/*
 * Destroys its object after HowMany seconds unless that is zero, or immediately on request.
 */
using UnityEngine;

public class ObjectDestroy : MonoBehaviour {
	
	public float HowMany;
	void Start () {
		if(HowMany == 0 )return;
		Destroy(gameObject,HowMany);
	}

	public void atOnceDestroy(){
		Destroy(gameObject);
	}
}
