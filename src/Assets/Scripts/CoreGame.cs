using UnityEngine;
using UnityEngine.UI;



//Ядро игры: состояние, счёт, рекорд, деньги
public class CoreGame : MonoBehaviour {

	public enum StatusGame{ //Состояние игры
		Menu,
		Play,
		GamesOver,
	};

	public static CoreGame myAddress;//Ссылка на себя
	public static StatusGame curSTGame;//Текущее состояние игры

	//Кошелёк, хранится в PlayerPrefs
	public static int Money {
		get{ return PlayerPrefs.GetInt("Money", 0); }
		set{ PlayerPrefs.SetInt("Money", value); }
	}

	public PlayerController playerController;//Шарик
	public GameObject EffectBonus;//Эффект взятия бонуса

	public Text ScoreText;//Счёт
	public Text BestText;//Рекорд
	public Text MoneyText;//Деньги


	void Awake () {
		myAddress = this;
		curSTGame = StatusGame.Menu;
	}

	void Start () {
		UpdateScore();
		UpdateMainMenuData();
	}

	//Деньги могут прийти из покупки или бонуса
	void Update () {
		MoneyText.text = Money.ToString();
	}

	//Кнопка "Играть"
	public void ButtonPlay () {
		if (curSTGame == StatusGame.GamesOver) {
			playerController.RestartGame();
			GeneratorMap.myAddress.RestartLevel();
			UpdateScore();
		}
		curSTGame = StatusGame.Play;
		playerController.StartGame();
		GoogleAdMobManager.GetInstance().BannerHide();
	}

	public void GamesOver () {
		curSTGame = StatusGame.GamesOver;
		Money += playerController.Money;//Кристаллы забега в кошелёк
		SaveData();
		UpdateMainMenuData();
		if (PlayerPrefs.GetInt("Ads", 0) == 0 && GoogleAdMobManager.GetInstance().IsAdsReady()) {
			GoogleAdMobManager.GetInstance().ShowInterstitialAd();
		}
	}

	public void UpdateScore () {
		ScoreText.text = playerController.Score.ToString();
	}

	//Рекорд и баннер (деньги обновляет Update)
	public void UpdateMainMenuData () {
		BestText.text = PlayerPrefs.GetInt("BestScore", 0).ToString();
		if (PlayerPrefs.GetInt("Ads", 0) == 1) {
			GoogleAdMobManager.GetInstance().BannerHide();
		} else if (curSTGame != StatusGame.Play) {
			GoogleAdMobManager.GetInstance().CreateBannerCustomPos(0, 0);
		}
	}

	//Сохраняем рекорд (деньги сохраняются сразу)
	public void SaveData () {
		if (playerController.Score > PlayerPrefs.GetInt("BestScore", 0)) {
			PlayerPrefs.SetInt("BestScore", playerController.Score);
		}
	}

	public void BonusExplosion (Vector3 pos) {
		Instantiate(EffectBonus, pos, Quaternion.identity);
	}
}
