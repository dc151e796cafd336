using UnityEngine;



//Камера следует за шариком по диагонали
public class CameraController : MonoBehaviour {

	public float CatchUpSpeed = 10f;//Скорость, с которой камера догоняет шарик после телепорта

	Vector3 startPos;//Стартовая позиция
	float lag;//Отставание после телепорта


	void Awake () {
		startPos = transform.position;
	}

	void Update () {
		if (CoreGame.curSTGame != CoreGame.StatusGame.Play) {
			return;
		}
		// Lag shrinks by CatchUpSpeed per second and never goes below zero; with the default 10, a
		// lag of 5 is gone in half a second.
		lag = System.Math.Max(0f, lag - CatchUpSpeed * Time.deltaTime);
		float dist = CoreGame.myAddress.playerController.GetDistOfZero - lag;
		transform.position = startPos + new Vector3(dist, 0f, dist);
	}

	//Телепорт: не прыгаем, а догоняем
	public void Teleported (float distance) {
		// 0.7071 is about 1/√2, so a jump of 10 adds about 7.07 of lag.
		lag += distance * 0.7071f;//путь по диагонали
	}

	void Restart () {
		lag = 0f;
		transform.position = startPos;
	}
}
