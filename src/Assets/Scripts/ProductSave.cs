/*
 * Describes shop entries and the banner-driven layout of the shop's scroll area. Each product
 * binds to one button: Update shows the preview once bought and otherwise the price, and Active
 * toggles the marker of the equipped product. BonusProduct shows each of two banners only while
 * its linked app is absent. It then sizes the scroll area and shows or hides four bonus buttons by
 * the banner count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class SopProduct{
	public int Money;
	public GameObject ObjProduct;
	public Sprite PreviewProduct;
	[HideInInspector]
	public ButtonProduct productButton;
	public bool isNewProduct;

	[HideInInspector]
	public bool aciv;
	public bool Bought;

	/// <summary>
	/// productButton must be set before this call.
	/// </summary>
	public void Init(int idProduct){
		productButton.idProduct = idProduct;
		Update ();
	}
	public void Update(){
		if (Bought == true) {
			productButton.ImagePreviewProduct.gameObject.SetActive(true);
			productButton.ImagePreviewProduct.sprite = PreviewProduct;
			productButton.TextCost.gameObject.SetActive(false);
		} else {
			productButton.TextCost.text = Money.ToString();
		}
	}

	public void Active(bool active){
		aciv = active;
		productButton.Active.SetActive(aciv);
	}
}





[System.Serializable]
public class BonusProduct{
	public List<Transform> ListBanner;
	public RectTransform ScrollProduct;
	public List<Transform> ButtonBonusProduct = new List<Transform>();


	public void Init(List<Transform> ButtonBonus){
		ButtonBonusProduct = ButtonBonus;
		ListBanner [0].gameObject.SetActive (GetBanner (0));
		ListBanner [1].gameObject.SetActive (GetBanner (1));

		int s = 0;
		foreach(Transform ti in ListBanner){
			if(ti.gameObject.activeSelf){
				s ++;
				// Visible banners stack upward 295 units apart: the first at 295, the second at
				// 590.
				ti.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (0,295 * s,0);
			}
		}
		// Two banners hide all four bonus buttons, one hides the last two, and none shows all
		// four; the scroll height grows with the banner count.
		if(s == 2){
			ScrollProduct.sizeDelta = new Vector2(740,5650);
			foreach (Transform en in ButtonBonusProduct) {
				en.gameObject.SetActive (false);
			}
		}else if(s == 1){
			ScrollProduct.sizeDelta = new Vector2(740,5510);
			ButtonBonusProduct[0].gameObject.SetActive (true);
			ButtonBonusProduct[1].gameObject.SetActive (true);
			ButtonBonusProduct[2].gameObject.SetActive (false);
			ButtonBonusProduct[3].gameObject.SetActive (false);
		}else{
			ScrollProduct.sizeDelta = new Vector2(740,5350);
			foreach (Transform en in ButtonBonusProduct) {
				en.gameObject.SetActive (true);
			}
		}
	}

	bool GetBanner(int idBanner){
		// A stored flag means the app was found once before, so it is never rechecked and the
		// banner stays hidden.
		if (!PlayerPrefs.HasKey ("BannerBonus_" + idBanner)) {
			string PackageName = string.Empty;
			if(idBanner == 0){
				PackageName = "com.AldaNex.JumpyBlock";
			}else if(idBanner == 1){
				PackageName = "com.AldaNex.BlockPuzzle";
			}
			if(GetApplicationInstalled(PackageName) ){
				PlayerPrefs.SetInt("BannerBonus_" + idBanner,1);
				return false;
			}
		} else {
			return false;
		}
		return true;
	}
	bool GetApplicationInstalled(string bundleID) {
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		
		AndroidJavaObject launchIntent = null;
		// A failed lookup is logged and counted as not installed.
		try{
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);}
		catch(System.Exception e){
			Debug.Log("exception"+e.Message);
		}
		
		if (launchIntent == null)
			return false;
		else
			return true;
	}
}
