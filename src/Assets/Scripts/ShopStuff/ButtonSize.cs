using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;





//При нажатии на кнопку, кнопка уменьшается
public class ButtonSize : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

	private RectTransform rTransform;
	private Image imageButton;

	public bool eventAlphaThreshold = false;//На прозрачных пикселях не нажимается кнопка

	public float minSize = 0.9f;//Нажимаемый размер
	private float normSize = 1f;//Норманльный размер

	public bool PlaySound = true;//Воспроизводить звук при нажатии или нет

	void Awake () {
		rTransform = GetComponent<RectTransform>();
		imageButton = GetComponent<Image>();
		// The x scale alone is the normal size, so release restores a uniform scale.
		normSize = rTransform.localScale.x;
	}
	
	void Start () {
		if (eventAlphaThreshold) {
			// Pixels with alpha below 0.5 do not receive clicks.
			imageButton.eventAlphaThreshold = 0.5f;
		}
	}
	
	
	//Кнопка отпущена
	public void OnPointerUp (PointerEventData eventData){
		// The sound plays on release, not on press.
		rTransform.localScale = new Vector3( normSize, normSize, normSize);
		
		if (PlaySound) {
			AudioCore.myAddress.PlaySound(AudioCore.TypeSound.Button);
		}
	}

	//Кнопка нажата
	public void OnPointerDown (PointerEventData eventData){
		rTransform.localScale = new Vector3( minSize, minSize, minSize);
	}
	
}
