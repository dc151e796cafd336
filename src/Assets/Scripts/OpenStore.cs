/*
 * Fades the shop UI by writing one white color with a changing alpha into each listed image, the
 * money text, the particles' start color and each product button. Close stops any running fade and
 * zeroes alpha. Open then adds 0.1 every 0.05 seconds, reaching full opacity in about half a
 * second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class OpenStore : MonoBehaviour {
	public Text MoneyText;
	public ParticleSystem ParticleMoney;
	public GameObject ProductObject;

	public CanvasRenderer canvasRenderer;
	public List<Image> ListImage = new List<Image>();
	Color colorSR = Color.white;
	public float mask = 1;
	public List<ButtonProduct> ListButtonProduct = new List<ButtonProduct>();
	Coroutine showRoutine;

	void Start () {
		Close ();
	}
	
	// Update is called once per frame
	void Update () {
		// The canvas renderer takes mask every frame, apart from the fade.
		canvasRenderer.SetAlpha (mask);
	}
	public void Open(){
		showRoutine = StartCoroutine (showStore());
	}
	IEnumerator showStore(){
		while (colorSR.a < 1) {
			yield return new WaitForSeconds (0.05f);
			colorSR.a += 0.1f;
			foreach (Image im in ListImage) {
				im.color = colorSR;
			}
			MoneyText.color = colorSR;
			ParticleMoney.startColor = colorSR;

			foreach(ButtonProduct item in ListButtonProduct){
				item.SetAlpha(colorSR);
			}
		}
	}

	public void Close(){
		if (showRoutine != null) {
			StopCoroutine (showRoutine);
			showRoutine = null;
		}
		colorSR.a = 0;
		foreach (Image im in ListImage) {
			im.color = colorSR;
		}
		foreach(ButtonProduct item in ListButtonProduct){
			item.SetAlpha(colorSR);
		}
		MoneyText.color = colorSR;
		ParticleMoney.startColor = colorSR;
	}
}
