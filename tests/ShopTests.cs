// The game's jobs around the path: shop, bonus banners, billing, ads, share bonus, buttons.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest {
	//Оплаченная покупка: магазин держит её как купленную, пока игра её не израсходует
	static void Paid (string sku) {
		// The purchase goes into the inventory before the success is dispatched; the game is
		// expected to consume it.
		GooglePurchaseTemplate bought = new GooglePurchaseTemplate { SKU = sku };
		SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Add(bought);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.dispatch("on_product_purchased", new BillingResult { isSuccess = true, purchase = bought });
	}

	[Fact]
	public void Shop_BuysWithEnoughMoneyChoosesOwnedSkinsAndRestoresFromSaves () {
		Scene scene = NewApp();
		List<SopProduct> products = scene.Shop.listProduct;
		CoreGame.Money = 250;
		// Product 5 costs 1000, more than 250, so it is refused with no charge; product 2 costs
		// 200, which leaves 50, and its skin is worn at once.
		scene.Do("shop");
		scene.Do("product 5");
		Assert.False(products[5].Bought);
		Assert.Equal(250, CoreGame.Money);
		Assert.Contains("sound: purchaseNo", Out.ToString());
		scene.Do("product 2");
		Assert.True(products[2].Bought);
		Assert.Equal(50, CoreGame.Money);
		Assert.Equal("Skin_4", scene.Player.ObjectFace.name);
		Assert.Contains("sound: purchaseYes", Out.ToString());
		// One flag per product in list order, each followed by |: the default skin, product 2 and
		// the four bonus skins are owned.
		Assert.Equal("1|0|1|0|0|0|1|1|1|1|", PlayerPrefs.GetString("ProductSave"));
		// Choosing an owned product switches the skin without a charge; after a restart the choice
		// and the 50 coins come back from PlayerPrefs.
		scene.Do("product 0");
		Assert.Equal("Skin_0", scene.Player.ObjectFace.name);
		scene.Do("product 2");
		scene = NewApp();
		Assert.True(scene.Shop.listProduct[2].Bought);
		Assert.False(scene.Shop.listProduct[1].Bought);
		Assert.Equal(2, scene.Shop.curActivProduct);
		Assert.Equal("Skin_4", scene.Player.ObjectFace.name);
		Assert.Equal("50", scene.Core.MoneyText.text);
	}

	[Fact]
	public void Shop_MigratesOldSavesAndListsDefaultFirstPricedThenBonusSkins () {
		// The old key's index 3 comes back as product 4 in the new order, the skin priced 500.
		PlayerPrefs.SetInt("Product_3", 1);//старое сохранение: скин за 500
		List<SopProduct> products = NewApp().Shop.listProduct;
		// Default skin first, then the priced skins, then four free bonus skins, which count as
		// owned from the start.
		Assert.Equal(new[] { 0, 100, 200, 300, 500, 1000, 0, 0, 0, 0 }, products.ConvertAll(p => p.Money));
		Assert.Equal("Skin_0", products[0].ObjProduct.name);
		Assert.Equal("Skin_9", products[6].ObjProduct.name);
		Assert.Equal(new[] { true, false, false, false, true, false, true, true, true, true }, products.ConvertAll(p => p.Bought));
	}

	[Fact]
	public void BonusBanners_InstalledGameHidesItsBannerForGoodAndShowsBonusSkins () {
		// The two bonus banners, then the buttons of bonus products 6 to 9.
		bool[] Shown (Scene scene) {
			List<SopProduct> p = scene.Shop.listProduct;
			return new[] { scene.Shop.bonusProduct.ListBanner[0].gameObject.activeSelf, scene.Shop.bonusProduct.ListBanner[1].gameObject.activeSelf,
				p[6].productButton.gameObject.activeSelf, p[7].productButton.gameObject.activeSelf, p[8].productButton.gameObject.activeSelf, p[9].productButton.gameObject.activeSelf };
		}
		Assert.Equal(new[] { true, true, false, false, false, false }, Shown(NewApp()));
		AndroidJavaObject.Installed.Add("com.AldaNex.JumpyBlock");
		// With the first package installed, its banner hides and products 6 and 7 appear.
		Assert.Equal(new[] { false, true, true, true, false, false }, Shown(NewApp()));
		AndroidJavaObject.Installed.Clear();
		// PlayerPrefs are kept between NewApp calls, so after the first package is removed its
		// banner stays hidden and 6 and 7 stay shown; the second package hides the other banner
		// and adds 8 and 9.
		AndroidJavaObject.Installed.Add("com.AldaNex.BlockPuzzle");
		Assert.Equal(new[] { false, false, true, true, true, true }, Shown(NewApp()));
	}

	[Fact]
	public void Billing_BuyComesBackUnpaid_PaidAndOwnedPurchasesApply () {
		Scene scene = NewApp();
		scene.Do("shop");
		// Every purchase comes back unpaid, so no money, no ad removal and no product is granted.
		foreach (string sku in Scene.Skus) scene.Do("buy " + sku);
		Assert.Contains("billing: purchase_800 not paid", Out.ToString());
		Assert.Equal(0, CoreGame.Money);
		Assert.Equal(0, PlayerPrefs.GetInt("Ads"));
		Assert.False(scene.Shop.listProduct[5].Bought);
		// A paid purchase_800 adds 800 coins and is consumed, leaving the inventory empty;
		// remove_ad then sets Ads to 1, and buy_all marks every product bought.
		Paid("purchase_800");
		Assert.Equal(800, CoreGame.Money);
		Assert.Empty(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases);
		Paid("remove_ad");
		Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
		Paid("buy_all");
		Assert.All(scene.Shop.listProduct, p => Assert.True(p.Bought));

		PlayerPrefs.DeleteAll();
		// With saves wiped, the hook puts an owned buy_all in the store before the scene starts;
		// at start-up the game consumes it and still unlocks every product.
		scene = NewApp(1, () => SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Add(new GooglePurchaseTemplate { SKU = "buy_all" }));
		Assert.Empty(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases);
		Assert.All(scene.Shop.listProduct, p => Assert.True(p.Bought));
	}

	[Fact]
	public void Ads_InterstitialAtGameOverBannerInMenus_NoneOnceRemoved () {
		int shown = 0;
		Scene scene = NewApp();
		// Counts each interstitial opened; the banner shows in the menu and hides once play
		// starts.
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += () => shown++;
		GoogleMobileAdBanner banner = GoogleAdMobManager.GetInstance().banner1;
		Assert.True(banner.IsOnScreen);
		scene.Do("play");
		Assert.False(banner.IsOnScreen);
		RunUntil(scene, () => CoreGame.curSTGame == CoreGame.StatusGame.GamesOver, 30);
		// One interstitial at game over, with the banner back; after remove_ad the next game over
		// shows neither, and a new app creates no banner at all.
		Assert.Equal(1, shown);
		Assert.True(banner.IsOnScreen);
		Paid("remove_ad");
		scene.Do("play");
		RunUntil(scene, () => CoreGame.curSTGame == CoreGame.StatusGame.GamesOver, 30);
		Assert.Equal(1, shown);
		Assert.False(banner.IsOnScreen);
		NewApp();
		Assert.Null(GoogleAdMobManager.GetInstance().banner1);
	}

	[Fact]
	public void Share_DailyBonusGives15MoneyTenSecondsAfterFirstShareOfTheDay () {
		Scene scene = NewApp();
		scene.Do("share");
		Assert.Contains("share: Lets play ZigZag Portal!", Out.ToString());
		// The bonus lands 10 seconds after the share: nothing at 9.9, 15 at 10.1.
		scene.Run(9.9f);
		Assert.Equal(0, CoreGame.Money);
		scene.Run(0.2f);
		Assert.Equal("15", scene.Core.MoneyText.text);
		// A second share, in the same app or in a new one with the same saves, gives nothing more,
		// so money stays 15.
		scene.Do("share");
		scene.Run(11);
		NewApp().Do("share");
		scene.Run(11);
		Assert.Equal(15, CoreGame.Money);
	}

	[Fact]
	public void Button_PressShrinksAndReleaseRestoresWithClick () {
		ButtonSize play = NewApp().Buttons["Play"].Key;
		// Pressing scales the button to 0.9 with no sound; releasing restores 1 and plays the
		// Button sound.
		play.OnPointerDown(null);
		Assert.Equal(0.9f, play.transform.localScale.x);
		Assert.DoesNotContain("sound: Button", Out.ToString());
		play.OnPointerUp(null);
		Assert.Equal(1f, play.transform.localScale.x);
		Assert.Contains("sound: Button", Out.ToString());
	}
}
