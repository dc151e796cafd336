/*
 * Connects the game to Google Play billing through a static init that runs once. It registers
 * seven product ids, subscribes to the purchase, consume and setup events, and loads the store.
 * When setup succeeds it asks for product details, then consumes every purchase in the returned
 * inventory. A successful purchase grants its reward at once. Coin packs are consumed right after
 * purchase so they can be bought again, while remove-ads and buy-all stay owned. A successful
 * consume grants only remove-ads or buy-all, so the startup consume pass reapplies those two and
 * pays nothing more for coin packs.
 */
using UnityEngine;
using UnionAssets.FLE;
















//Менеджер платежной системы
public class GoogleBillingManager : MonoBehaviour {
	
	//Все продукты
	public const string PURCHAS_REMOVE_ADS = "remove_ad";
	public const string PURCHAS_BUY_ALL = "buy_all";
	public const string PURCHAS_800 = "purchase_800";
	public const string PURCHAS_2000 = "purchase_2000";
	public const string PURCHAS_6000 = "purchase_6000";
	public const string PURCHAS_8000 = "purchase_8000";
	public const string PURCHAS_10000 = "purchase_10000";
	public const string PURCHAS_TEST = "android.test.purchased";
	
	
	/// <summary>
	/// Static, so this guard holds across instances and scene loads, and the store registration
	/// runs once while the app runs.
	/// </summary>
	private static bool ListnersAdded  = false;
	
	// Use this for initialization
	void Start () {
		init();
	}
	
	
	private static bool _isInited = false;
	
	
	public static void init() {
		if(ListnersAdded) return;		
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(PURCHAS_REMOVE_ADS);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(PURCHAS_BUY_ALL);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(PURCHAS_800);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(PURCHAS_2000);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(PURCHAS_6000);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(PURCHAS_8000);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(PURCHAS_10000);
		
		
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed",  OnProductConsumed);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
		
		ListnersAdded = true;
	}
	
	public static void purchase(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(SKU);
	}
	
	public static void consume(string SKU) {			
		SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(SKU);
	}
	
	
	
	public static bool isInited {
		get {
			return _isInited;
		}
	}
	
	
	
	/// <summary>
	/// Maps a SKU to its reward. Remove-ads saves the "Ads" flag that GoogleAdMobManager reads, and
	/// buy-all goes to ShopCore. Each coin pack adds its own amount, for example purchase_2000 adds
	/// 2000 to CoreGame.Money. Any other SKU grants nothing.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		if(purchase.SKU == PURCHAS_REMOVE_ADS){
			PlayerPrefs.SetInt("Ads", 1);
		}
		else if(purchase.SKU == PURCHAS_BUY_ALL){
			ShopCore.myAddress.BuyAll();
		}
		else if(purchase.SKU == PURCHAS_800){
			CoreGame.Money += 800;	
		}
		else if(purchase.SKU == PURCHAS_2000){
			CoreGame.Money += 2000;	
		}
		else if(purchase.SKU == PURCHAS_6000){
			CoreGame.Money += 6000;	
		}
		else if(purchase.SKU == PURCHAS_8000){
			CoreGame.Money += 8000;	
		}
		else if(purchase.SKU == PURCHAS_10000){
			CoreGame.Money += 10000;	
		}
	}
	
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
		// Shows an Android message naming the consumed SKU before anything is granted.
		AndroidMessage.Create("OnProcessingPurchasedProduct", purchase.SKU);
		
		// Only the two lasting products act here, because coin packs were already paid out when
		// they were purchased.
		if(purchase.SKU == PURCHAS_REMOVE_ADS){
			PlayerPrefs.SetInt("Ads", 1);
		}else if(purchase.SKU == PURCHAS_BUY_ALL){
			ShopCore.myAddress.BuyAll();
		}
	}
	
	
	
	private static void OnProductPurchased(CEvent e) {
		BillingResult result =  e.data as BillingResult;
		
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
			// Remove-ads and buy-all are left unconsumed, so they stay in the inventory as owned.
			if(result.purchase.SKU != PURCHAS_REMOVE_ADS && result.purchase.SKU != PURCHAS_BUY_ALL) {
				consume(result.purchase.SKU);//Пакет монет расходуем, чтобы его можно было купить снова
			}
		}
	}
	
	private static void OnProductConsumed(CEvent e) {
		BillingResult result =  e.data as BillingResult;
		
		if(result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
			// On failure only the response code and message are shown, and nothing is granted.
			AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message);
		}
		
	}
	
	private static void OnBillingConnected(CEvent e) {
		BillingResult result =  e.data as BillingResult;		
		
		// Removed first, so a repeated setup event cannot start a second product query.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		if(result.isSuccess) {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
		}
	}
	
	private static void OnRetriveProductsFinised(CEvent e) {
		BillingResult result =  e.data as BillingResult;
		// Removed on the first call, so the inventory pass below runs only once.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		
		if(result.isSuccess) {
			// Each consume ends in OnProductConsumed, which reapplies remove-ads or buy-all.
			foreach(GooglePurchaseTemplate p in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases) {
				consume(p.SKU);
			}
		} else {
			AndroidMessage.Create("Connection Responce", result.response.ToString() + " " + result.message);
		}
	}

}
