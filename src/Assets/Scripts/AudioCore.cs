using UnityEngine;
using System.Collections.Generic;



//Звуки игры
public class AudioCore : MonoBehaviour {

	public enum TypeSound{ //Тип звука
		Button,
		GameOver,
		CrystalUp,
		purchaseYes,
		purchaseNo,
	};

	public static AudioCore myAddress;//Ссылка на себя

	public AudioSource audioSource;//Источник звука
	public List<AudioClip> ListSound = new List<AudioClip>();//Звуки по порядку TypeSound

	void Awake () {
		myAddress = this;
	}

	public void PlaySound (TypeSound typeSound) {
		audioSource.PlayOneShot(ListSound[(int)typeSound]);
	}
}
