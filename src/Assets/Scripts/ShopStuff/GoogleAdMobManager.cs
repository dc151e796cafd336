/*
 * Wraps the Android AdMob controller behind a static instance that Awake sets. Start sets the unit
 * ids, subscribes to the interstitial events and preloads one interstitial, unless the ads-removed
 * flag is saved. The event handlers keep the ready and open flags that IsAdsReady and IsAdsOpened
 * report. Closing an interstitial shows the banner again and loads the next one. One banner is
 * kept in banner1, and it is created, moved, shown, hidden or destroyed through that field.
 */
using UnityEngine;





//Менеджер Рекламы
public class GoogleAdMobManager : MonoBehaviour {
	
	private const string MY_BANNERS_AD_UNIT_ID = "YOUR_AD_UNIT_ID"; //change with your banner ad unit id
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_AD_UNIT_ID";//change with your interstitial ad unit id
	
	
	
	public GoogleMobileAdBanner banner1; // our banner object reference
	
	//Интерстешиал
	private bool IsInterstisialsAdReady = false;
	private bool IsInterstisialsAdOpen = false;

	
	
	//Ссылка на самого себя
	private static GoogleAdMobManager instance;
	
	
	
	
	public static GoogleAdMobManager GetInstance(){
		return instance;
	}


	void Awake () {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		// GoogleBillingManager saves 1 under "Ads" when remove-ads is bought; then no ad unit is
		// set up or loaded.
		if (PlayerPrefs.GetInt("Ads",0) == 1)			{
			return;
		}
		
		SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
	
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstisialsLoaded;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstisialsOpen;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialClosed += OnInterstisialsClosed;
		
		LoadInterstitialAd();
	}
	
	//Есть ли реклама
	public bool IsAdsOpened(){
		// Counts as open while the banner is on screen, or while an interstitial is between its
		// open and close events.
		if(banner1 != null && banner1.IsOnScreen) {
			return true;
		}
		if(IsInterstisialsAdOpen) {
			return true;
		}
		return false;
	}
	
	public bool IsAdsReady(){
		if(IsInterstisialsAdReady) {
			return true;
		}
		return false;
	}
	
	//Загрузить интерстошал
	public void LoadInterstitialAd() {
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();	
	}
	
	//Показать интерстошал
	public void ShowInterstitialAd() {
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
	}
	
	
	//Создать Баннер
	public void CreateBannerCustomPos(int _x, int _y){
		// A later call reuses the banner, only moving and showing it, so the size is set by the
		// first call.
		if(banner1 != null){
			BannerShow(_x, _y);
			return;
		}
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(_x, _y, GADBannerSize.MEDIUM_RECTANGLE);
	}
	
	//Спрятать баннер
	public void BannerHide(){
		if(banner1 == null){
			return;
		}	
		banner1.Hide();
	}
	
	//Показать баннер
	public void BannerShow(){
		if(banner1 == null){
			return;
		}
		banner1.Show();
	}
	
	//Показать баннер
	void BannerShow(int _x, int _y){
		if(banner1 == null){
			return;
		}
		banner1.SetBannerPosition(_x, _y);
		banner1.Show();
	}
	
	//Обновить баннер
	void BannerRefresh(){
		banner1.Refresh();
	}
	
	//Разрушить баннер
	public void BannerDestrouy(){
		// Needs banner1 to be set; afterwards CreateBannerCustomPos builds a fresh banner.
		SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(banner1.id);
		banner1 = null;
	}
	
	
	//--------------------------------------
	// EVENTS
	//--------------------------------------
	//Баннер готов
	void OnBannerLoaded(GoogleMobileAdBanner eventBanner) {
	
	}
	//Интерешиал готов
	void OnInterstisialsLoaded () {
		IsInterstisialsAdReady = true;
	}
	//Интерешиал открыт
	void OnInterstisialsOpen () {
		IsInterstisialsAdOpen = true;
	}
	//Интерешиал закрыт
	void OnInterstisialsClosed () {
		if (PlayerPrefs.GetInt("Ads",0) == 0)		{
			BannerShow();
		}

		IsInterstisialsAdOpen = false;
		// Preloads the next interstitial so a later show has one ready.
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}
}
