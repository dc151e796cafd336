/*
 * Manages the particles of one teleport pair. Init places the exit at height 0.9, restores full
 * opacity and turns each end 90 degrees about Y when its direction byte is 1. DestroyObject fades
 * the entry particles at once and the exit particles a second later, each at 2 alpha per second,
 * so each fade takes half a second. When the exit fade ends, the pair is parked at (-20, 0, -20)
 * and marked inactive.
 */
using UnityEngine;

public class TeleportCore : MonoBehaviour {
	[HideInInspector]
	public bool Active;
	public Transform StartTeleport;
	public Transform EndTeleport;
	public int Dir;
	public GameObject ParticalTeleportation;
	public GODestroy gODestroy;
	ParticleSystem Particle_1;
	ParticleSystem Particle_2;
	bool DestroyParticle_1;
	bool DestroyParticle_2;
	Color ColorParticle_1;
	Color ColorParticle_2;


	void Awake(){
	
		Particle_1 = StartTeleport.GetComponent<ParticleSystem> ();
		Particle_2 = EndTeleport.GetComponent<ParticleSystem> ();
		// Starting colors are cached so Init can restore them with only the alpha reset.
		ColorParticle_1 = Particle_1.startColor;
		ColorParticle_2 = Particle_2.startColor;
	}

	void Update () {
		if (DestroyParticle_1) {
			ColorParticle_1.a -= 2*Time.deltaTime;
			Particle_1.startColor = ColorParticle_1;
			
		}
		if (DestroyParticle_2) {
			ColorParticle_2.a -= 2*Time.deltaTime;
			Particle_2.startColor = ColorParticle_2;
			if(ColorParticle_2.a <= 0){
				transform.position = new Vector3(-20,0,-20);
				Active = false;
				DestroyParticle_1 = false;
				DestroyParticle_2 = false;
			}
			
		}
	}
	public void Init (Vector3 TPEndPos,byte dirStart,byte dirEnd) {
		Active = true;
		TPEndPos.y = 0.9f;
		EndTeleport.position = TPEndPos;
		ColorParticle_1.a = 1;
		ColorParticle_2.a = 1;
		Particle_1.startColor = ColorParticle_1;
		Particle_2.startColor = ColorParticle_2;
		Dir = dirEnd;

		if(dirStart == 1){
			StartTeleport.eulerAngles = new Vector3(0,90,0);
		}else{
			StartTeleport.eulerAngles = Vector3.zero;
		}
		if(dirEnd == 1){
			EndTeleport.eulerAngles = new Vector3(0,90,0);
		}else{
			EndTeleport.eulerAngles = Vector3.zero;
		}
		
		
		gODestroy.StartGODestroy ();
	}
	public void DestroyObject(){
		DestroyParticle_1 = true;
		Invoke ("DestroyTp", 1);
	}
	void DestroyTp(){
		DestroyParticle_2 = true;
	}
	public void startTeleportation(){
		Instantiate (ParticalTeleportation, StartTeleport.position, Quaternion.identity);
	}
}
