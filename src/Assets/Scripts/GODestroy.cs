using UnityEngine;



//Убирает объект, когда шарик ушёл от него вперёд
public class GODestroy : MonoBehaviour {

	public float Distance = 4f;//На сколько шарик должен уйти вперёд

	bool watch;//Следим за объектом


	public void StartGODestroy () {
		watch = true;
	}

	void Update () {
		if (watch && CoreGame.myAddress.playerController.GetDistOfZero - (transform.position.x + transform.position.z) / 2 > Distance) {
			watch = false;
			SendMessage("DestroyObject");
		}
	}
}
