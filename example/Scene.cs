// The start: builds in code what the Unity scene held (blank placeholder art and sounds), runs its frames and turns commands into touches and button presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every object under one root that stays inactive until the constructor ends, so Awake runs
/// only after all references are wired, and Start follows on the first Run. Do then turns each
/// command line into frames, taps or button presses, and Status reads the result back from the
/// game's texts and the ball's position.
/// </summary>
public class Scene {
	public const float Frame = 0.02f;//Шаг кадра, секунды
	/// <summary>
	/// Each SKU gets a shop button registered under its exact name, and the buy command accepts
	/// only these strings, case included, so buy remove_ads is an unknown command.
	/// </summary>
	public static readonly string[] Skus = { "REMOVE_ADS", "BUY_ALL", "PURCHAS_800", "PURCHAS_2000", "PURCHAS_6000", "PURCHAS_8000", "PURCHAS_10000" };

	public CoreGame Core;
	public PlayerController Player;
	public GeneratorMap Map;
	public ShopCore Shop;
	public Transform MainCamera;
	/// <summary>
	/// Maps a button name to its ButtonSize and the handler Press calls; a later Button call with
	/// the same name replaces the entry.
	/// </summary>
	public Dictionary<string, KeyValuePair<ButtonSize, Action>> Buttons = new Dictionary<string, KeyValuePair<ButtonSize, Action>>();

	Transform root;
	Transform prefabs;//Префабы: вне сцены, копии активны

	public Scene () {
		root = new GameObject("Scene").transform;
		// Deactivated before anything is added, because Wake returns early for objects that are
		// not live, so no Awake runs while components still lack their references.
		root.gameObject.SetActive(false);
		prefabs = Make("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		GameObject cam = Make("Main Camera", null, new Vector3(-8, 12, -8));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraController>();
		MainCamera = cam.transform;

		// The ball rests at y 0.49: its collider half height is 0.5 and a block's box spans y -1
		// to 0, so the centre gap of 0.99 is just under 1. They overlap, and that solid contact
		// counts as ground and stops gravity.
		GameObject ball = Make("Ball", null, new Vector3(0, 0.49f, 0));
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>();
		Player = ball.AddComponent<PlayerController>();
		colorChange cc = Player.ColorChangeMap;
		cc.howManyColor = 10;
		cc.howManyBackground = 25;
		cc.Material = new Material { name = "Path" };
		cc.ListColor.AddRange(new[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 0.9f), new Color(0.4f, 0.8f, 0.4f) });
		for (int i = 0; i < 3; i++) cc.ListBackground.Add(new Sprite { name = "Background_" + i });
		cc.Background_1 = Make("Background_1").AddComponent<SpriteRenderer>();
		cc.Background_2 = Make("Background_2").AddComponent<SpriteRenderer>();

		//Карта: стартовый блок, блок и бонус для пулов, телепорты
		DataBloc data = Make("DataBloc").AddComponent<DataBloc>();
		// The names follow DataBloc's shape numbers 0 to 5, so a tile's spriteId indexes the
		// matching sprite in ListTBSprite.
		foreach (string shape in new[] { "none", "end", "straight", "corner", "t", "cross" }) data.ListTBSprite.Add(new Sprite { name = "tile_" + shape });
		GameObject mapObject = Make("Map");
		Map = mapObject.AddComponent<GeneratorMap>();
		Map.dataBloc = data;
		Map.StartBloc = Map.startBloc = Bloc("StartBloc", Vector3.zero, data);
		Map.StartBloc.Active = true;
		Map.BlocObject = Bloc("Bloc", new Vector3(20, 0, -20), data).gameObject;

		GameObject bonus = Make("Bonus", mapObject.transform, new Vector3(-20, 0, -20));
		bonus.tag = "Bonus";
		InfoBonus infoBonus = bonus.AddComponent<InfoBonus>();
		infoBonus.myTransform = bonus.transform;
		infoBonus.typeBonus = InfoBonus.TypeBonus.Money;
		bonus.AddComponent<GODestroy>();
		Trigger(bonus, 1f);
		Map.BonusObject = bonus;

		GameObject portalBall = Make("TeleportBall", prefabs);
		portalBall.tag = "TeleportBall";
		portalBall.AddComponent<TeleportationMove>().speed = 10;
		Trigger(portalBall, 0.5f, 0f);
		for (int i = 0; i < 5; i++) {
			GameObject portal = Make("Teleport_" + i, mapObject.transform, new Vector3(-20, 0, -20));
			portal.tag = "Teleport";
			Trigger(portal, 1f);
			TeleportCore tc = portal.AddComponent<TeleportCore>();
			tc.StartTeleport = Make("StartTeleport", portal.transform, new Vector3(0, 0.9f, 0)).transform;
			tc.EndTeleport = Make("EndTeleport", portal.transform, new Vector3(0, 0.9f, 0)).transform;
			tc.StartTeleport.gameObject.AddComponent<ParticleSystem>();
			tc.EndTeleport.gameObject.AddComponent<ParticleSystem>();
			tc.ParticalTeleportation = portalBall;
			tc.gODestroy = portal.AddComponent<GODestroy>();
			Map.Teleport.Add(tc);
		}

		GameObject effect = Make("BonusEffect", prefabs);
		effect.AddComponent<ObjectDestroy>().HowMany = 1f;
		Core = Make("CoreGame").AddComponent<CoreGame>();
		Core.playerController = Player;
		Core.EffectBonus = effect;

		AudioCore audio = Make("AudioCore").AddComponent<AudioCore>();
		audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
		// One clip per TypeSound name, added in enum order, so ListSound[(int)type] in
		// AudioCore.PlaySound lands on the clip of the same name.
		foreach (string sound in Enum.GetNames(typeof(AudioCore.TypeSound))) audio.ListSound.Add(new AudioClip { name = sound });

		//Интерфейс
		Transform canvas = UI("Canvas", root);
		Core.ScoreText = Text("Score", canvas);
		Core.BestText = Text("Best", canvas);
		Core.MoneyText = Text("Money", canvas);
		Button("Play", canvas, Core.ButtonPlay);
		ButtonShare share = null;
		// share is declared first so the lambda can capture it; the lambda runs only on a press,
		// after this assignment has finished.
		share = Button("Share", canvas, () => share.ButtonClik()).gameObject.AddComponent<ButtonShare>();
		share.ButtonImage = share.GetComponent<Image>();
		share.TextObject = UI("Text", share.transform).gameObject;
		share.Logo = UI("Logo", share.transform).gameObject;
		share.SpriteShare_1 = new Sprite { name = "Share_1" };
		share.SpriteShare_2 = new Sprite { name = "Share_2" };

		//Магазин
		Shop = Make("ShopCore").AddComponent<ShopCore>();
		Transform shopPanel = UI("Shop", canvas);
		Shop.ShopObject = shopPanel.gameObject;
		Button("Shop", canvas, () => Shop.OpenCloseShop(true));
		Button("Close", shopPanel, () => Shop.OpenCloseShop(false));
		foreach (string sku in Skus) {
			// The foreach variable is fresh in each pass, so every button's lambda sends its own
			// SKU.
			Button(sku, shopPanel, () => Shop.RequestShopAndroid(sku));
		}
		Shop.MoneyText = Text("ShopMoney", shopPanel);
		// The cast holds because UI adds a RectTransform, which AddComponent puts in place of the
		// default Transform.
		Shop.Button_PlusMoney = (RectTransform)UI("PlusMoney", shopPanel);
		Shop.ParentProduct = UI("Products", shopPanel);
		Shop.bonusProduct.ScrollProduct = (RectTransform)Shop.ParentProduct;
		Shop.bonusProduct.ListBanner = new List<Transform> { UI("Banner_JumpyBlock", Shop.ParentProduct), UI("Banner_BlockPuzzle", Shop.ParentProduct) };
		OpenStore store = Shop.gameObject.AddComponent<OpenStore>();
		Shop.openStore = store;
		store.MoneyText = Shop.MoneyText;
		store.ParticleMoney = Make("ParticleMoney", shopPanel).AddComponent<ParticleSystem>();
		store.ProductObject = Shop.ParentProduct.gameObject;
		store.canvasRenderer = shopPanel.gameObject.AddComponent<CanvasRenderer>();
		store.ListImage.Add(shopPanel.gameObject.AddComponent<Image>());

		// Kept under the inactive prefabs, so it gets no Awake and never counts as on the screen.
		GameObject template = Button("ButtonProduct", prefabs, null).gameObject;
		ButtonProduct bp = template.AddComponent<ButtonProduct>();
		bp.ListImage.Add(template.GetComponent<Image>());
		bp.Active = UI("Active", template.transform).gameObject;
		bp.TextCost = Text("Cost", template.transform);
		bp.ImagePreviewProduct = UI("Preview", template.transform).gameObject.AddComponent<Image>();
		bp.NewProduct = UI("New", template.transform).gameObject;
		bp.Active.SetActive(false);
		bp.ImagePreviewProduct.gameObject.SetActive(false);
		bp.NewProduct.SetActive(false);
		Shop.TemplateButtonProduct = template;
		//Первый - скин по умолчанию, последние четыре - бонусные
		int[] prices = { 0, 300, 100, 500, 200, 1000, 0, 0, 0, 0 };
		for (int i = 0; i < prices.Length; i++) {
			SopProduct product = new SopProduct { Money = prices[i], ObjProduct = Make("Skin_" + i, prefabs), PreviewProduct = new Sprite { name = "Preview_" + i } };
			product.isNewProduct = i == 5;
			Shop.listProduct.Add(product);
		}
		// Hidden only after its contents exist; while it is hidden, its buttons fail the
		// activeInHierarchy test in Press, and nothing under it is woken when the root is
		// activated.
		shopPanel.gameObject.SetActive(false);

		Make("GoogleAdMobManager").AddComponent<GoogleAdMobManager>();
		Make("GoogleBillingManager").AddComponent<GoogleBillingManager>();

		root.gameObject.SetActive(true);
	}

	/// <summary>
	/// A null parent means root, so every built object ends up inside it; position is set after
	/// parenting and is therefore local to that parent.
	/// </summary>
	GameObject Make (string name, Transform parent = null, Vector3 position = default(Vector3)) {
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent ?? root);
		g.transform.localPosition = position;
		return g;
	}

	Transform UI (string name, Transform parent) {
		GameObject g = new GameObject(name);
		g.AddComponent<RectTransform>().SetParent(parent);
		return g.transform;
	}

	Text Text (string name, Transform parent) {
		return UI(name, parent).gameObject.AddComponent<Text>();
	}

	ButtonSize Button (string name, Transform parent, Action onClick) {
		Transform t = UI(name, parent);
		t.gameObject.AddComponent<Image>();
		ButtonSize size = t.gameObject.AddComponent<ButtonSize>();
		Buttons[name] = new KeyValuePair<ButtonSize, Action>(size, onClick);
		return size;
	}

	//Над блоком, как кристалл и портал: катящийся шарик (y 0.49) задевает, сброшенный (y 0) - нет
	void Trigger (GameObject g, float size, float height = 0.9f) {
		// Worked: the box spans height ± 0.25 in y. At height 0.9, a ball centred at 0.49 is 0.41
		// away, under 0.25 + 0.5, so it hits; one at y 0 is 0.9 away and misses.
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0, height, 0);
		box.size = new Vector3(size, 0.5f, size);
	}

	InfoBloc Bloc (string name, Vector3 position, DataBloc data) {
		GameObject g = Make(name, Map.transform, position);
		BoxCollider box = g.AddComponent<BoxCollider>();
		// The box covers a 2 by 2 footprint from y -1 to 0, so the block's top face sits at the
		// block's own height.
		box.center = new Vector3(0, -0.5f, 0);
		box.size = new Vector3(2, 1, 2);
		InfoBloc bloc = g.AddComponent<InfoBloc>();
		bloc.myTransform = g.transform;
		bloc.dataBloc = data;
		bloc.gODestroy = g.AddComponent<GODestroy>();
		bloc.MeshBloc = Make("Mesh", g.transform).transform;
		bloc.TileSprite = Make("Tile", g.transform).AddComponent<SpriteRenderer>();
		bloc.blocBorder.Border_0 = new Sprite { name = "Border_0" };
		bloc.blocBorder.Border_1 = new Sprite { name = "Border_1" };
		for (int i = 0; i < 4; i++) bloc.blocBorder.ListBorder.Add(Make("Border_" + i, g.transform).AddComponent<SpriteRenderer>());
		return bloc;
	}

	/// <summary>
	/// Frames are rounded from seconds: Run(1) makes 50 steps, while Run(0.01) gives 0.5, which
	/// Math.Round takes to the even 0, so no frame runs; a negative time runs none either.
	/// </summary>
	public void Run (float seconds) {
		for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Step(Frame);
	}

	//Нажатие кнопки: её ButtonSize (нажата, отпущена), затем обработчик, как связала бы сцена
	public string Press (KeyValuePair<ButtonSize, Action> button) {
		ButtonSize size = button.Key;
		// A rejected press returns this message instead of the status, and no frame passes.
		if (!size.gameObject.activeInHierarchy) return size.gameObject.name + " is not on the screen";
		// Each press takes two frames: one between pointer down and up, and one after the handler.
		size.OnPointerDown(null);
		Run(Frame);
		size.OnPointerUp(null);
		button.Value();
		Run(Frame);
		return null;
	}

	/// <summary>
	/// Empty entries are dropped, so extra spaces are harmless; a command that sets no error
	/// answers with Status.
	/// </summary>
	public string Do (string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string error = null;
		float seconds = 0;
		int n = 0;
		// Input.touch is cleared after Update in each step, so the tap is seen in this one frame
		// only.
		if (w.Length == 1 && w[0] == "tap") {
			Input.Tap();
			Run(Frame);
		} else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			Run(seconds);
		} else if (w.Length == 1 && (w[0] == "play" || w[0] == "shop" || w[0] == "close" || w[0] == "share")) {
			error = Press(Buttons[char.ToUpper(w[0][0]) + w[0].Substring(1)]);
		} else if (w.Length == 2 && w[0] == "product" && int.TryParse(w[1], out n) && n >= 0 && n < Shop.listProduct.Count) {
			// Products have no Buttons entry, so the pair is built here from the product button's
			// own ButtonSize and its ButtonClick.
			ButtonProduct button = Shop.listProduct[n].productButton;
			error = Press(new KeyValuePair<ButtonSize, Action>(button.GetComponent<ButtonSize>(), button.ButtonClick));
		} else if (w.Length == 2 && w[0] == "buy" && Array.IndexOf(Skus, w[1]) >= 0) {
			error = Press(Buttons[w[1]]);
		} else {
			error = "unknown command: " + line;
		}
		return error ?? Status();
	}

	//Что показывает экран
	public string Status () {
		// An open shop overrides the game state; otherwise the StatusGame name, such as Menu or
		// GamesOver, is shown.
		string state = Shop.openShop ? "Shop" : CoreGame.curSTGame.ToString();
		return state + ": score " + Core.ScoreText.text + ", best " + Core.BestText.text + ", money " + Core.MoneyText.text + ", ball " + Player.transform.position;
	}
}
