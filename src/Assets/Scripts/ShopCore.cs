/*
 * Runs the in-game shop: orders products, builds their buttons, restores ownership from player
 * prefs and handles purchases and equipping. Start must create the buttons before anything calls
 * Init or activProduct, since both touch each product's button. Ownership is saved as one digit
 * string under ProductSave. Without that key, per-product legacy keys are read before sorting, so
 * their indices match the inspector order. Coins live in CoreGame.Money and are saved through
 * CoreGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class ProductCostComparer : IComparer<SopProduct> {

	/// <summary>
	/// Orders by ascending price; List.Sort is not stable, so products with equal prices may swap.
	/// </summary>
	public int Compare(SopProduct x, SopProduct y)
	{
		if ( x.Money < y.Money )
			return -1;
		if ( x.Money > y.Money )
			return 1;
		
		return 0;
	}

}
public class ShopCore : MonoBehaviour {
	public static ShopCore myAddress;

//arrey product
	public List<SopProduct> listProduct = new List<SopProduct>();

	public GameObject ShopObject;

	public GameObject TemplateButtonProduct;
	public Transform ParentProduct;


	public int curActivProduct;

	public bool openShop{
		get{ return ShopObject.activeSelf; } 
	}

	public Text MoneyText;
	public RectTransform Button_PlusMoney;


	void Awake(){
		myAddress = this;
	}
	public OpenStore openStore;
	public BonusProduct bonusProduct = new BonusProduct();

	void Start () {
		if (!PlayerPrefs.HasKey ("ProductSave")) {
			LoadOldData ();
		}

		SortListProduct ();
		CreateButtonProduct ();
		BonusProductInit ();

		if (PlayerPrefs.HasKey ("ProductSave")) {
			LoadShop ();
		} else {
			activProduct(PlayerPrefs.GetInt("curActivProduct",0));
			
			for (int i = 0; i < listProduct.Count; i++) {
				listProduct[i].Init(i);
			}
		}
	}

	void SortListProduct(){
		// Keeps the first product at the front and the last four at the end, and sorts only the
		// rest by price; at least five products are required.
		List <SopProduct> segProduct = new List<SopProduct>();
		segProduct.Add (listProduct [0]);
		segProduct.Add (listProduct [listProduct.Count-1]);
		segProduct.Add (listProduct [listProduct.Count-2]);
		segProduct.Add (listProduct [listProduct.Count-3]);
		segProduct.Add (listProduct [listProduct.Count-4]);

		listProduct.RemoveAt (0);
		// Each RemoveAt shifts the indices, so these four calls all hit the item just past the
		// remaining middle: with ten products they remove the original items 6, 7, 8 and 9 in
		// turn.
		listProduct.RemoveAt (listProduct.Count-4);
		listProduct.RemoveAt (listProduct.Count-3);
		listProduct.RemoveAt (listProduct.Count-2);
		listProduct.RemoveAt (listProduct.Count-1);

		listProduct.Sort (new ProductCostComparer ());

		List <SopProduct> newList = new List<SopProduct>();
		newList.Add (segProduct [0]);
		newList.AddRange (listProduct);
		// The tail is re-added from last to fourth-last, so those four end up in reverse order.
		newList.Add (segProduct [1]);
		newList.Add (segProduct [2]);
		newList.Add (segProduct [3]);
		newList.Add (segProduct [4]);
		listProduct = newList;
	}

	void BonusProductInit () {
		List<Transform> ButtonBonus = new List<Transform> ();
		ButtonBonus.Add (listProduct [listProduct.Count - 4].productButton.transform);
		ButtonBonus.Add (listProduct [listProduct.Count - 3].productButton.transform);
		ButtonBonus.Add (listProduct [listProduct.Count - 2].productButton.transform);
		ButtonBonus.Add (listProduct [listProduct.Count - 1].productButton.transform);

		bonusProduct.Init (ButtonBonus);
	}

	void UpdateMoneyText(){
		MoneyText.text = "x " + CoreGame.Money;
		// The plus button slides right 30 units per digit: 1500 coins give 4 digits and x = 180.
		int countNumber = CoreGame.Money.ToString ().Length;
		Button_PlusMoney.anchoredPosition3D = new Vector3 (60 + 30 * countNumber,425,0);
	}
	void CreateButtonProduct(){
		int i = 0;
		int s = 0;
		foreach (SopProduct en in listProduct) {
			GameObject newButton = Instantiate (TemplateButtonProduct);
			newButton.name = "ButtonProduct_" + i;
			newButton.GetComponent<RectTransform>().SetParent(ParentProduct);
			Vector2 pos = new Vector3(0,160*s*-1,0);
			// Two columns: even indices sit at x = -170 and odd ones at x = 170, and the row drops
			// 160 after each odd one, so buttons 0 and 1 share y = 0 and button 2 starts y = -160.
			if(i%2 == 0){
				pos.x = -170;
			}else{
				pos.x = 170;
				s++;
			}
			newButton.transform.localScale = Vector3.one;
			newButton.transform.localPosition = pos;
			newButton.GetComponent<RectTransform>().anchoredPosition = pos;

			en.productButton = newButton.GetComponent<ButtonProduct>();
			openStore.ListButtonProduct.Add(en.productButton);

			if(en.isNewProduct){
				en.productButton.NewProduct.SetActive(true);
			}
			i++;
		}
	}



	void LoadOldData(){
		listProduct[0].Bought = true;

		// Legacy keys cover the first 24 inspector positions; the first and last four products are
		// owned regardless.
		for (int i = 0; i < 24; i++) {
			if (PlayerPrefs.GetInt ("Product_" + i, 0) == 1) {
				listProduct [i].Bought = true;
			}
		}

		listProduct[listProduct.Count-1].Bought = true;
		listProduct[listProduct.Count-2].Bought = true;
		listProduct[listProduct.Count-3].Bought = true;
		listProduct[listProduct.Count-4].Bought = true;
	}

	void LoadShop(){
		listProduct[0].Bought = true;
		for (int i = 0; i < listProduct.Count; i++) {
			if(getLoadData(i)){
				listProduct[i].Bought = true;
			}
			listProduct[i].Init(i);
		}

		activProduct(PlayerPrefs.GetInt("curActivProduct",0));
	}


	int[] loadData;
	bool getLoadData(int id){
		if (loadData == null) {
			loadData = new int[64];
			int idProduct = 0;
			// Parsed once and cached. Empty pieces, such as the one after the trailing separator,
			// are skipped, so "1|0|1|" yields 1, 0, 1.
			foreach(string bought in PlayerPrefs.GetString("ProductSave").Split('|')){
				if(bought != string.Empty){
					loadData[idProduct] = System.Convert.ToInt32(bought);
					idProduct++;
				}
			}
		}
		if (loadData[id] == 1) {
			return true;
		} else {
			return false;
		}
	}
	void SaveShop(){
		print (1);
		PlayerPrefs.SetInt ("curActivProduct",curActivProduct);
		// Writes one digit per product plus a separator in the current list order: owned, not
		// owned, owned gives "1|0|1|".
		string ShopData = string.Empty;
		foreach (SopProduct pd in listProduct) {
			

			if (pd.Bought) {
				ShopData += "1";
			} else {
				ShopData += "0";
			}
			ShopData += "|";
		}
		PlayerPrefs.SetString ("ProductSave", ShopData);
	}

	void activProduct(int idP){
		// Clears the marker of the previously equipped product first; the player model is then
		// swapped for the new one.
		listProduct [curActivProduct].Active (false);
		listProduct [idP].Active (true);
		curActivProduct = idP;
		PlayerPrefs.SetInt ("curActivProduct", curActivProduct);
		CoreGame.myAddress.playerController.AmendPlayer(listProduct[curActivProduct].ObjProduct);
	}

	public void RequestShopAndroid (string ProductPurchase) {
		if (ProductPurchase == "REMOVE_ADS") {
			GoogleBillingManager.purchase ("remove_ad");
		}else if(ProductPurchase == "BUY_ALL"){
			GoogleBillingManager.purchase ("buy_all");
		}else if(ProductPurchase == "PURCHAS_800"){
			GoogleBillingManager.purchase ("purchase_800");
		}else if(ProductPurchase == "PURCHAS_2000"){
			GoogleBillingManager.purchase ("purchase_2000");
		}else if(ProductPurchase == "PURCHAS_6000"){
			GoogleBillingManager.purchase ("purchase_6000");
		}else if(ProductPurchase == "PURCHAS_8000"){
			GoogleBillingManager.purchase ("purchase_8000");
		}else if(ProductPurchase == "PURCHAS_10000"){
			GoogleBillingManager.purchase ("purchase_10000");
		}
		// Unrecognised strings start no purchase, but the main menu still refreshes.
		CoreGame.myAddress.UpdateMainMenuData ();
	}

	public void BuyAll(){
		foreach (SopProduct en in listProduct) {
			en.Bought = true;
			en.Update();
		}
		SaveShop ();
	}




	public void OpenCloseShop(bool st){
		if (st) {
			ShopObject.SetActive(true);
			openStore.Open();
		} else {
			openStore.Close();
			ShopObject.SetActive(false);
		}
		UpdateMoneyText ();
		CoreGame.myAddress.UpdateMainMenuData ();
	}
	public void ProductClick(int idP){

		if (listProduct [idP].Bought) {
			activProduct(idP);
			AudioCore.myAddress.PlaySound(AudioCore.TypeSound.Button);
		} else if (CoreGame.Money >= listProduct [idP].Money) {
			AudioCore.myAddress.PlaySound(AudioCore.TypeSound.purchaseYes);
			CoreGame.Money -= listProduct [idP].Money;
			listProduct [idP].Bought = true;
			listProduct [idP].Update();
			activProduct(idP);
			SaveShop ();
			CoreGame.myAddress.SaveData();
			UpdateMoneyText();
		}else{
			AudioCore.myAddress.PlaySound(AudioCore.TypeSound.purchaseNo);
		}
	}

}
