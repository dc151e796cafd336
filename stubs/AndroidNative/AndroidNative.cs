// Stand-in for the Android Native plugin (not the plugin): ads, a billing store that answers unpaid, share sheet and dialogs, written from this game's calls.
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE {
	public class CEvent {
		public object data;
	}
}

//Объект плагина создаётся при первом обращении
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
	static T _instance;

	public static T instance {
		get {
			if ((UnityEngine.Object)_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}
}

public enum GADBannerSize { MEDIUM_RECTANGLE }

public class GoogleMobileAdBanner {
	public int id;
	public bool IsOnScreen;

	public void Show () {
		if (!IsOnScreen) Debug.Log("ad: banner shown");
		IsOnScreen = true;
	}

	public void Hide () {
		if (IsOnScreen) Debug.Log("ad: banner hidden");
		IsOnScreen = false;
	}

	/// <summary>
	/// SetBannerPosition and Refresh do nothing here, so a banner stays where it was made and never
	/// reloads; in the plugin they act on the native ad view.
	/// </summary>
	public void SetBannerPosition (int x, int y) { }
	public void Refresh () { }
}

//Реклама: загрузка всегда удачна, показ открывает и сразу закрывает
public class AndroidAdMobController : SA_Singleton<AndroidAdMobController> {
	public event System.Action OnInterstitialLoaded = delegate { };
	public event System.Action OnInterstitialOpened = delegate { };
	public event System.Action OnInterstitialClosed = delegate { };
	List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();

	/// <summary>
	/// Init and SetInterstisialsUnitID ignore their unit IDs and load nothing, so no ad here ever
	/// reaches a network.
	/// </summary>
	public void Init (string bannersUnitId) { }
	public void SetInterstisialsUnitID (string interstisialsUnitId) { }

	public void LoadInterstitialAd () {
		OnInterstitialLoaded();
	}

	public void ShowInterstitialAd () {
		Debug.Log("ad: interstitial");
		OnInterstitialOpened();
		OnInterstitialClosed();
	}

	public GoogleMobileAdBanner CreateAdBanner (int x, int y, GADBannerSize size) {
		var banner = new GoogleMobileAdBanner { id = banners.Count };
		banners.Add(banner);
		banner.Show();
		return banner;
	}

	public void DestroyBanner (int id) {
		banners[id].Hide();
		banners[id] = null;
	}
}

public class GooglePurchaseTemplate {
	public string SKU;
}

public class BillingResult {
	public bool isSuccess;
	public GooglePurchaseTemplate purchase;
	public int response;
	public string message;
}

public class AndroidInventory {
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
}

//Магазин, который никогда не берёт деньги: покупка возвращается неоплаченной
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public AndroidInventory inventory = new AndroidInventory();
	Dictionary<string, List<System.Action<CEvent>>> listeners = new Dictionary<string, List<System.Action<CEvent>>>();

	public void addProduct (string SKU) { }

	public void addEventListener (string eventName, System.Action<CEvent> handler) {
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<System.Action<CEvent>>();
		listeners[eventName].Add(handler);
	}

	public void removeEventListener (string eventName, System.Action<CEvent> handler) {
		listeners[eventName].Remove(handler);
	}

	public void dispatch (string eventName, BillingResult result) {
		if (!listeners.ContainsKey(eventName)) return;
		foreach (var handler in listeners[eventName].ToArray()) handler(new CEvent { data = result });
	}

	public void loadStore () {
		Debug.Log("billing: connected");
		dispatch("on_billing_setup_finished", new BillingResult { isSuccess = true, message = "connected" });
	}

	public void retrieveProducDetails () {
		dispatch("on_retrieve_produc_finished", new BillingResult { isSuccess = true, message = inventory.purchases.Count + " owned" });
	}

	/// <summary>
	/// The result is dispatched at once, inside this call, with isSuccess left false; Google Play
	/// billing answers later, after its own purchase screen.
	/// </summary>
	public void purchase (string SKU) {
		Debug.Log("billing: " + SKU + " not paid");
		dispatch("on_product_purchased", new BillingResult { purchase = new GooglePurchaseTemplate { SKU = SKU }, response = 1, message = "not paid" });
	}

	public void consume (string SKU) {
		var owned = inventory.purchases.Find(p => p.SKU == SKU);
		inventory.purchases = inventory.purchases.FindAll(p => p != owned);//игра перебирает старый список
		dispatch("on_product_consumed", new BillingResult { isSuccess = owned != null, purchase = owned ?? new GooglePurchaseTemplate { SKU = SKU }, response = owned != null ? 0 : 8, message = owned != null ? "consumed" : "not owned" });
	}
}

public static class AndroidMessage {
	public static void Create (string title, string message) {
		Debug.Log("dialog: " + title + ": " + message);
	}
}

public static class AndroidSocialGate {
	public static void StartShareIntent (string caption, string message, string imageUrl) {
		Debug.Log("share: " + caption + " " + message);
	}
}
