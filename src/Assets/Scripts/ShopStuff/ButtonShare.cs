using UnityEngine;
using UnityEngine.UI;




//Кнопка для описания игры в социальных сетях
public class ButtonShare : MonoBehaviour {
	
	public GameObject TextObject;//Объект скрываемый после нажатия
	public GameObject Logo;//Объект скрываемый после нажатия
	
	public Image ButtonImage;//Сама кнопка
	public Sprite SpriteShare_1;//ЕСли можно зайти на кнопку бонуса
	public Sprite SpriteShare_2;//Если нельзя зайти на кнопку бонуса
	
	bool Bonus = false;//Можно ли получить бонус, если можно то равно true
	
	
	//Проверка бонусной кнопки
	void Awake () {
		// Only the day of the month is stored, so the bonus returns on any other day. The -1
		// default grants it on first launch.
		if (PlayerPrefs.GetInt("BonusShare", -1) != System.DateTime.Now.Day)	{
			Bonus = true;
		}
	}
	
	//Открытие кнопки
	void Start () {
		UpdateButton();
	}
	
	
	
	void UpdateButton(){
		if (Bonus) {
			TextObject.SetActive (true);
			Logo.SetActive (true);
			ButtonImage.sprite = SpriteShare_1;
		} else {
			TextObject.SetActive (false);
			Logo.SetActive (false);
			ButtonImage.sprite = SpriteShare_2;
		}
	}
	
	
	
	
	//Нажатие на кнопку для описания
	public void ButtonClik(){
		if (Bonus) {
			// The day is saved and the flag cleared before sharing, so repeated clicks pay once.
			// The 15 coins arrive 10 s later.
			PlayerPrefs.SetInt("BonusShare", System.DateTime.Now.Day);
			Bonus = false;
			Invoke("InvokeButtonClik", 10f);
		}
		string subject="Lets play ZigZag Portal!";
		string message="It's amazing https://play.google.com/store/apps/details?id=com.AlriTix.ZigZagPortal";
		AndroidSocialGate.StartShareIntent (subject, message, string.Empty);
	}
	
	
	void InvokeButtonClik(){

		// The button changes look only after the delay, together with the reward.
		UpdateButton();
		
		CoreGame.Money += 15;
	}
	
	
}
