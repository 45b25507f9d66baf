// The game's four scenes, built in code as the Unity scene files would hold them (build index:
// Splash 0, Menu 1, Tutorial 2, Game 3). Art, sound and materials are blank placeholders; the
// structure is real where a script relies on it. UI sits on an overlay canvas of 720 x 1280
// pixels; the world camera shows y from -5 to 5.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using ParticlePlayground;

/// <summary>
/// Each scene builder creates that scene's objects and fills the scripts' public fields by hand,
/// much as a saved scene would. Session.Report reports a name as shown or hidden only if it is
/// listed in Watched. A new screen or marker therefore needs its name added there, spelled exactly
/// as the object below is named.
/// </summary>
public static class Scenes
{
	/// <summary>Objects whose showing and hiding the player reports (screens, hearts, markers).</summary>
	public static readonly HashSet<string> Watched = new HashSet<string> {
		"ShopPanel", "PauseScreen", "ContinueScreen", "GameOverScreen", "SurvivalBanner", "NewBest",
		"GiftText", "Heart1", "Heart2", "Heart3", "Heart4", "Heart5", "DestroyArrow", "WaveSlow",
		"HeartShield", "WhiteFlash", "BtnYellow", "BtnPink", "LevelComplete", "SurvivalOver" };

	public static void Register()
	{
		// The four builders are passed as delegates and not called, so none of them runs during
		// Register.
		Engine.AddScene("Splash", Splash);
		Engine.AddScene("Menu", Menu);
		Engine.AddScene("Tutorial", Tutorial);
		Engine.AddScene("Game", Game);
	}

	// ---- placeholders and small builders ----

	static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
	{
		// The parent is set before the local position, so x, y and z are offsets from the parent;
		// with a null parent they are world coordinates.
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Hidden(string name, Transform parent = null)
	{
		// The object is built at the origin and deactivated at once, so it and all its children
		// stay inactive until a script activates them.
		GameObject g = Obj(name, parent, 0, 0);
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Returning the added component lets a builder add and configure it in one expression, as in
	/// With&lt;RotateMe&gt;(...).speed = 30.
	/// </summary>
	static T With<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

	static Material Mat(string name, Color color)
	{
		// The same colour goes to "_Color" (through color) and to "_TintColor", so a script
		// reading either property sees the tint; a property never set would read back as white.
		var m = new Material { name = name };
		m.color = color;
		m.SetColor("_TintColor", color);
		return m;
	}

	/// <summary>
	/// Texture2D ignores the 4 × 4 size, so only the name tells textures apart.
	/// </summary>
	static Texture Tex(string name) { return new Texture2D(4, 4) { name = name }; }
	static Sprite Art(string name) { return new Sprite { name = name }; }
	/// <summary>
	/// The clip holds seconds × 8000 samples at 8000 Hz, so its length comes back as the seconds
	/// asked for: Clip("sndBtn") makes 2400 samples with a length of 0.3.
	/// </summary>
	static AudioClip Clip(string name, float seconds = 0.3f) { return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false); }

	static MeshRenderer Mesh(GameObject g, Color color)
	{
		var r = With<MeshRenderer>(g);
		// The material goes in as sharedMaterial, so the renderer does not own it; a script's
		// first read of renderer.material swaps in a private copy before any change.
		r.sharedMaterial = Mat(g.name, color);
		return r;
	}

	static BoxCollider Box(GameObject g, float w, float h)
	{
		var c = With<BoxCollider>(g);
		// The depth is always 1, so the box spans z ± 0.5 around its object; a camera ray starting
		// at z -10 meets a box at z 0 after 9.5 units.
		c.size = new Vector3(w, h, 1);
		return c;
	}

	static GameObject Ui(string name, Transform parent, float x, float y, float w, float h)
	{
		// Passing typeof(RectTransform) makes g.transform a RectTransform, which the cast two
		// lines below relies on; sizeDelta then holds the size in canvas pixels.
		var g = new GameObject(name, typeof(RectTransform));
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		((RectTransform)g.transform).sizeDelta = new Vector2(w, h);
		return g;
	}

	static Text Label(string name, Transform parent, float x, float y, string text, float w = 300, float h = 60)
	{
		var t = With<Text>(Ui(name, parent, x, y, w, h));
		t.text = text;
		return t;
	}

	static Image Button(string name, Transform parent, float x, float y, float w = 120, float h = 120)
	{
		// Only an Image is added, with a sprite named after the button, and no click handler; the
		// player's click command reaches script methods instead.
		var i = With<Image>(Ui(name, parent, x, y, w, h));
		i.sprite = Art(name);
		return i;
	}

	static Transform Canvas()
	{
		// The canvas root sits at the screen centre, (360, 640) for 720 × 1280, and spans the
		// whole screen. Children are placed as offsets from that centre, so y 580 is 60 pixels
		// below the top edge.
		return Ui("Canvas", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height).transform;
	}

	static GameObject MainCamera(string name = "Main Camera")
	{
		// At z -10 the camera is in front of everything built at z 0; Camera.main finds it by the
		// MainCamera tag, so a scene without that tag has no main camera.
		GameObject cam = Obj(name, null, 0, 0, -10);
		cam.tag = "MainCamera";
		With<Camera>(cam);
		return cam;
	}

	static PlaygroundParticlesC Particles(string name, Transform parent)
	{
		return With<PlaygroundParticlesC>(Obj(name, parent, 0, 0));
	}

	/// <summary>A glass-break effect: shards that get pushed and fade, and in the game a "+N" text.</summary>
	static GameObject BreakEffect(string name, Color color, bool withScore)
	{
		GameObject root = Obj(name, null, 0, 0);
		// Every shard's SpriteRenderer is added to the GlassBreakEffectsScripts AllSprites list,
		// so that script can reach each of them.
		var glass = With<GlassBreakEffectsScripts>(root);
		// The four shards sit at x -1.5, -0.5, 0.5 and 1.5, each with its own material and a
		// Rigidbody2D.
		for (int i = 0; i < 4; i++)
		{
			GameObject shard = Obj("Shard" + i, root.transform, -1.5f + i, 0);
			var sprite = With<SpriteRenderer>(shard);
			sprite.sharedMaterial = Mat("Shard", color);
			With<Rigidbody2D>(shard);
			glass.AllSprites.Add(sprite);
		}
		// Only the game's effects get the ScoreText child, with a white MeshRenderer, a TextMesh
		// and ScoreEffect; the tutorial passes false.
		if (withScore)
		{
			GameObject score = Obj("ScoreText", root.transform, 0, 0.5f);
			Mesh(score, Color.white);
			With<TextMesh>(score);
			With<ScoreEffect>(score);
		}
		// The finished root goes to Engine.MakePrefab, and the scene scripts receive whatever that
		// call returns.
		return Engine.MakePrefab(root);
	}

	/// <summary>A hidden shot prefab: a copy stays hidden until it is fired.</summary>
	static GameObject Shot(string name)
	{
		// The shot starts inactive. Here it gets a white material and a 0.2 × 0.3 box; the
		// Tutorial and Game builders add the bullet script, its speed and the trails.
		GameObject shot = Hidden(name);
		Mesh(shot, Color.white);
		Box(shot, 0.2f, 0.3f);
		return shot;
	}

	static GameObject Trail(string name, Transform parent)
	{
		// Each trail starts inactive as a child of the shot, one per colour the bullet can take.
		GameObject trail = Hidden(name, parent);
		With<TrailRenderer>(trail);
		With<SortingLayer>(trail).layerno = 5;
		return trail;
	}

	// ---- Splash ----

	static void Splash()
	{
		MainCamera();
		With<SplashScene>(Obj("Splash", null, 0, 0));

		// One object carries SoundManager and its own AudioSource; the effect sources and the
		// three looping sources hang under it as children.
		GameObject sound = Obj("SoundManager", null, 0, 0);
		var music = With<AudioSource>(sound);
		var sm = With<SoundManager>(sound);
		sm.sfxas = new AudioSource[4];
		// The array is sized first, then each slot gets a source on a child named Sfx0 to Sfx3;
		// those names appear in the player's sound and volume lines.
		for (int i = 0; i < sm.sfxas.Length; i++) sm.sfxas[i] = With<AudioSource>(Obj("Sfx" + i, sound.transform, 0, 0));
		sm.conloopsound = Loop("ContinueLoop", sound.transform);
		sm.sndHeartshieldloop = Loop("HeartShieldLoop", sound.transform);
		sm.sndheartpianoloop = Loop("HeartPianoLoop", sound.transform);
		sm.MusicClips = Clip("MenuMusic", 60);
		sm.PianoMusic = Clip("PianoMusic", 60);
		sm.sndBtn = Clip("sndBtn");
		sm.sndSwipe = Clip("sndSwipe");
		sm.sndGift = Clip("sndGift");
		sm.sndCont = Clip("sndCont");
		sm.sndGameover = Clip("sndGameover", 1);
		sm.sndWronghit = Clip("sndWronghit");
		sm.sndStarteffect = Clip("sndStarteffect", 0.5f);
		sm.sndrighthit = Clip("sndrighthit", 0.2f);
		sm.sndToucheffect = Clip("sndToucheffect");
		sm.sndDestroyall = Clip("sndDestroyall", 1);
		sm.sndgift50 = Clip("sndgift50");
		sm.sndMsgpopup = new[] { Clip("sndMsgpopup") };
		sm.PianoTunes = new AudioClip[7];
		// PianoTunes holds seven 0.2-second notes, named PianoNote1 to PianoNote7 for indices 0 to
		// 6.
		for (int i = 0; i < sm.PianoTunes.Length; i++) sm.PianoTunes[i] = Clip("PianoNote" + (i + 1), 0.2f);

		// AdsManager is built only here, in scene 0. Its Awake keeps the first instance alive with
		// DontDestroyOnLoad, and the other builders create none.
		With<AdsManager>(Obj("AdsManager", null, 0, 0));
	}

	static AudioSource Loop(string name, Transform parent)
	{
		// Each loop source gets its own 5-second clip named after its object, with loop set.
		var a = With<AudioSource>(Obj(name, parent, 0, 0));
		a.loop = true;
		a.clip = Clip(name, 5);
		return a;
	}

	// ---- Menu ----

	static void Menu()
	{
		GameObject cam = MainCamera();
		// MainMenu and TouchEvent both live on the camera object; TouchEvent's particle is a
		// prefab made from the TouchEffect object.
		var menu = With<MainMenu>(cam);
		var touch = With<TouchEvent>(cam);
		GameObject touchEffect = Obj("TouchEffect", null, 0, 0);
		With<ParticleSystem>(touchEffect);
		touch.particle = Engine.MakePrefab(touchEffect);
		// This 20 × 20 box covers the camera's whole view, about ±2.8 by ±5 units, so any tap has
		// a collider to hit. A ray cast from (0, 0, -10) meets it 9.5 units along.
		Box(Obj("Background", null, 0, 0), 20, 20);
		With<EventSystem>(Obj("EventSystem", null, 0, 0));

		Transform canvas = Canvas();
		GameObject title = Ui("Title", canvas, 0, 450, 600, 150);
		var titleEffect = With<TitleTextEffect>(title);
		string word = "STICKS";
		titleEffect.textletter = new GameObject[word.Length];
		titleEffect.letterstartpos = new Vector3[word.Length];
		// There is one label per letter of "STICKS": six letters at x -200, -120, -40, 40, 120 and
		// 200 under Title. letterstartpos is only sized here, and every entry stays zero.
		for (int i = 0; i < word.Length; i++)
			titleEffect.textletter[i] = Label("Letter" + i, title.transform, -200 + i * 80, 0, word[i].ToString(), 80, 120).gameObject;

		GameObject modePanel = Ui("ModePanel", canvas, 0, 150, 400, 100);
		// tmMode starts empty inside ModePanel at y -22; the arrows beside it are separate images
		// on the canvas.
		menu.tmMode = Label("Mode", modePanel.transform, 0, -22, "");
		menu.imgPrevmode = Button("BtnPrevMode", canvas, -260, 150);
		menu.imgNextmode = Button("BtnNextMode", canvas, 260, 150);
		menu.txtBest = Label("BestLabel", canvas, -100, 40, "BEST", 150);
		menu.tmBestScore = Label("BestScore", canvas, 100, 40, "0", 150);
		menu.tmBestCombo = Label("BestCombo", canvas, 0, -30, "0");
		menu.tmStickyshots = Label("TotalShots", canvas, 0, -90, "0");
		menu.tmCoins = Label("Coins", canvas, 230, 580, "0", 200);
		With<ShowCoins>(menu.tmCoins.gameObject);

		Image play = Button("BtnPlay", canvas, 0, -250, 300, 120);
		With<HighlightBtnEffect>(play.gameObject).newvalue = 1.1f;
		// PLAY and UNLOCK are both children of the play button and both start active. UnlockPrice
		// is a child of UNLOCK, so deactivating UNLOCK hides the price with it.
		menu.txtPlay = Label("PlayLabel", play.transform, 0, 0, "PLAY").gameObject;
		menu.txtUnlock = Label("UnlockLabel", play.transform, 0, 20, "UNLOCK").gameObject;
		menu.tmunlockcash = Label("UnlockPrice", menu.txtUnlock.transform, 0, -40, "0");

		menu.sound = Button("BtnSound", canvas, -270, -480);
		menu.Music = Button("BtnMusic", canvas, -90, -480);
		// BtnShop and BtnRate are only images; no field refers to them.
		Button("BtnShop", canvas, 90, -480);
		Button("BtnRate", canvas, 270, -480);
		menu.SoundOn = Art("SoundOn");
		menu.SoundOff = Art("SoundOff");
		menu.MusicOn = Art("MusicOn");
		menu.MusicOff = Art("MusicOff");

		menu.ModeEffect = Obj("ModeEffect", null, 0, 1.5f);
		With<RotateMe>(menu.ModeEffect).speed = 30;
		menu.shopeffect = Hidden("ShopEffect");
		menu.PlaygroundParticle = Obj("MenuParticles", null, 0, 0);
		var test = With<ParticleTest>(Obj("ParticleTest", null, 0, 0));
		test.particle = With<ParticleSystem>(Obj("TestParticles", test.transform, 0, 0));
		test.pink = With<ParticleSystem>(Obj("PinkParticles", test.transform, 0, 0));

		Image gift = Button("Gift", canvas, -250, 580);
		var giftScript = With<GiftScript>(gift.gameObject);
		giftScript.gifttimer = Label("GiftTimer", gift.transform, 0, -80, "", 200);
		giftScript.GiftBGParticle = Obj("GiftGlow", gift.transform, 0, 0);
		giftScript.giftpar = Particles("GiftBurst", gift.transform);
		// GiftText starts inactive and is a Watched name, so the report says "shown: GiftText"
		// once a script activates it; MainMenu reaches it through its RectTransform.
		Text giftText = Label("GiftText", canvas, 0, 300, "+25");
		giftText.gameObject.SetActive(false);
		menu.gifttxt = giftText.rectTransform;

		// The shop is a full-screen Image carrying ShopManager and four buttons. It is deactivated
		// after its children are built, so they all start hidden with it.
		GameObject shop = With<Image>(Ui("ShopPanel", canvas, 0, 0, Screen.width, Screen.height)).gameObject;
		With<ShopManager>(shop);
		Button("BtnCoins100", shop.transform, 0, 200, 400);
		Button("BtnCoins500", shop.transform, 0, 50, 400);
		Button("BtnRemoveAds", shop.transform, 0, -100, 400);
		Button("BtnBackShop", shop.transform, -270, 560);
		shop.SetActive(false);
		menu.ShopMenu = shop;

		var purchaser = With<Purchaser>(Obj("Purchaser", null, 0, 0));
		// BuyProduct takes an index into this array: 0 is coins_100, 1 is coins_500 and 2 is
		// remove_ads, which carries no value. While the store answers unpaid, "click
		// Purchaser.BuyProduct 2" only adds the notice "store: remove_ads not paid".
		purchaser.items = new[] {
			new IAPItem { productID = "coins_100", productType = ProductType.Consumable, price = 0.99f, value = 100 },
			new IAPItem { productID = "coins_500", productType = ProductType.Consumable, price = 2.99f, value = 500 },
			new IAPItem { productID = "remove_ads", productType = ProductType.NonConsumable, price = 1.99f } };
	}

	// ---- Tutorial ----

	static void Tutorial()
	{
		MainCamera();
		var tut = With<TutorialScript>(Obj("Tutorial", null, 0, 0));
		Transform canvas = Canvas();
		tut.tmMsg = Label("Message", canvas, 0, 200, "", 600, 120);
		// The two buttons split the lower screen. Yellow spans x 0 to 360 from the centre and pink
		// spans -360 to 0, both 600 pixels tall around y -300; BtnYellow and BtnPink are Watched
		// names.
		tut.Yellowbtn = Button("BtnYellow", canvas, 180, -300, 360, 600).gameObject;
		tut.pinkbtn = Button("BtnPink", canvas, -180, -300, 360, 600).gameObject;
		// The fade object sits at z -1, in front of the sticks, with a black material of alpha 0.
		tut.FadeEffect = Obj("Fade", null, 0, 0, -1);
		Mesh(tut.FadeEffect, new Color(0, 0, 0, 0));
		// The guns are empty transforms 1.5 units either side of the centre at y -4, near the
		// bottom of the view.
		tut.pinkobj = Obj("PinkGun", null, -1.5f, -4).transform;
		tut.yellowobj = Obj("YellowGun", null, 1.5f, -4).transform;
		tut.PinkMaterial = Mat("Pink", new Color(1, 0.4f, 0.7f));
		tut.YellowMaterial = Mat("Yellow", new Color(1, 0.9f, 0.2f));

		GameObject shot = Shot("TutShot");
		var bullet = With<TutBullet>(shot);
		bullet.Speed = 15;
		bullet.YellowT = Trail("YellowTrail", shot.transform);
		bullet.PinkT = Trail("PinkTrail", shot.transform);
		tut.Bullets = Engine.MakePrefab(shot);

		GameObject pinkBreak = BreakEffect("PinkBreak", new Color(1, 0.4f, 0.7f), false);
		GameObject yellowBreak = BreakEffect("YellowBreak", new Color(1, 0.9f, 0.2f), false);
		// The yellow stick sits at y 3 and the pink one at y 5. The tag carries each stick's
		// colour, and both sticks get both break prefabs.
		TutStickAt("YellowStick", "Yellow", 3, pinkBreak, yellowBreak);
		TutStickAt("PinkStick", "Pink", 5, pinkBreak, yellowBreak);
	}

	static void TutStickAt(string name, string tag, float y, GameObject pinkBreak, GameObject yellowBreak)
	{
		GameObject stick = Obj(name, null, 0, y);
		stick.tag = tag;
		Mesh(stick, Color.white);
		// At 10 units wide the box is wider than the view, which is about 5.6 units across (2 × 5
		// × 720 / 1280).
		Box(stick, 10, 0.5f);
		var s = With<TutStick>(stick);
		s.NormalPink = pinkBreak;
		s.NormalYellow = yellowBreak;
	}

	// ---- Game ----

	static void Game()
	{
		GameObject cam = MainCamera();
		// CameraMove lives on the main camera, which also parents the eight gun sprites built
		// further down.
		With<CameraMove>(cam);
		// Toplimit sits just above the view's top edge at y 5, and Finish sits at the bottom edge.
		// Both boxes are 0.5 high, so a 0.5-high stick box centred at x 0 overlaps Finish once its
		// centre is between y -5.5 and -4.5.
		Box(Obj("Toplimit", null, 0, 6), 20, 0.5f);
		GameObject finish = Obj("Finish", null, 0, -5);
		finish.tag = "Finish";
		Box(finish, 20, 0.5f);

		var gm = With<GameManager>(Obj("GameManager", null, 0, 0));
		// Each theme is an inactive object whose Bg child sits at z 5, behind the play plane,
		// tinted with the theme's colour.
		gm.NormalTheme = Theme("NormalTheme", new Color(0.2f, 0.2f, 0.4f));
		gm.Pianotheme = Theme("PianoTheme", new Color(0.1f, 0.1f, 0.1f));
		gm.flashtheme = Theme("FlashTheme", new Color(0.3f, 0.1f, 0.3f));
		gm.SurvivalTheme = Theme("SurvivalTheme", new Color(0.1f, 0.3f, 0.2f));
		// FadeFlash sits at z -2 and starts fully transparent white.
		gm.FadeFlash = Obj("FadeFlash", null, 0, 0, -2);
		Mesh(gm.FadeFlash, new Color(1, 1, 1, 0));
		gm.SurMenu = Obj("SurvivalBanner", null, 0, 1);
		// The banner starts active but with y scale 0. Session's Visible test needs a scale above
		// 0.01 on both axes, so "shown: SurvivalBanner" appears only after a script grows it.
		gm.SurMenu.transform.localScale = new Vector3(1, 0, 1);
		gm.tmLevel = With<TextMesh>(Obj("Level", gm.SurMenu.transform, 0, 0.5f));
		gm.tmSeconds = With<TextMesh>(Obj("SurviveFor", gm.SurMenu.transform, 0, -0.5f));
		gm.surgame = Hidden("SurvivalHud");
		gm.PinkTexture = Tex("Pink");
		gm.YellowTexture = Tex("Yellow");
		gm.BlackTexture = Tex("Black");
		gm.WhiteTexture = Tex("White");
		gm.PowerupTexture = new[] { Tex("Power0"), Tex("Power1"), Tex("Power2") };
		// gm.sticks comes from MakePrefab. The sixteen list sticks, Stick00 to Stick15 (the "00"
		// format pads i to two digits), are built straight into the scene, inactive.
		gm.sticks = Engine.MakePrefab(Stick("Stick"));
		for (int i = 0; i < 16; i++) gm.StickList.Add(Stick("Stick" + i.ToString("00")));
		gm.NormalPink = BreakEffect("PinkBreak", new Color(1, 0.4f, 0.7f), true);
		gm.NormalYellow = BreakEffect("YellowBreak", new Color(1, 0.9f, 0.2f), true);
		gm.NoramlWhite = BreakEffect("WhiteBreak", Color.white, true);
		gm.NormalBlack = BreakEffect("BlackBreak", new Color(0, 0, 0), true);
		gm.Arrowpink = Arrow("WrongPink");
		gm.ArrowYellow = Arrow("WrongYellow");
		gm.StartParticle = Particles("StartParticles", null);
		// These four markers start inactive, and all four are Watched names.
		gm.DestroyArrow = Hidden("DestroyArrow");
		gm.WaveSlow = Hidden("WaveSlow");
		gm.HeartShield = Hidden("HeartShield");
		gm.WhiteFlash = Hidden("WhiteFlash");

		GameObject rocket = Obj("Rocket", null, 0, 0);
		Mesh(rocket, Color.white);
		Box(rocket, 1, 0.5f);
		With<RocketScript>(rocket);
		gm.Rocket = Engine.MakePrefab(rocket);

		// The combo object gets its one-second sndCombo source and its TextMesh word before
		// UIManager exists, and is made a prefab for it below.
		GameObject combo = Obj("ComboEffect", null, 0, 2);
		var comboEffect = With<ComboEffect>(combo);
		comboEffect.effect = With<AudioSource>(combo);
		comboEffect.effect.clip = Clip("sndCombo", 1);
		GameObject word = Obj("ComboWord", combo.transform, 0, 0);
		Mesh(word, Color.white);
		comboEffect.tmWord = With<TextMesh>(word);

		var ui = With<UIManager>(Obj("UIManager", null, 0, 0));
		ui.ComboEffect = Engine.MakePrefab(combo);
		ui.gamecam = cam;
		Transform canvas = Canvas();
		ui.tmScore = Label("Score", canvas, 0, 520, "0");
		ui.tmPausetxt = Label("PauseCount", canvas, 0, 0, "");
		ui.tmPausetxt.gameObject.SetActive(false);
		// LifeHeart has five slots. Hearts Heart1 to Heart5 sit 60 pixels apart from x -300 to -60
		// along y 600. Each heart's button sprite is replaced by ui.heart, so its image line reads
		// "sprite Heart".
		ui.LifeHeart = new GameObject[5];
		ui.heart = Art("Heart");
		ui.heartlock = Art("HeartLocked");
		for (int i = 0; i < 5; i++)
		{
			Image h = Button("Heart" + (i + 1), canvas, -300 + i * 60, 600, 50, 50);
			h.sprite = ui.heart;
			ui.LifeHeart[i] = h.gameObject;
		}
		Button("BtnPause", canvas, 300, 600, 80, 80);

		// Each panel screen is active but scaled to zero, so it is reported shown only once a
		// script scales it up.
		ui.PauseScreen = Panel("PauseScreen", canvas);
		Button("BtnResume", ui.PauseScreen.transform, 0, 100, 300);
		Button("BtnHome", ui.PauseScreen.transform, 0, -100, 300);

		ui.CountinueScreen = Panel("ContinueScreen", canvas);
		ui.tmConcoins = Label("ConCoins", ui.CountinueScreen.transform, 0, 200, "");
		ui.tmcongamecoin = Label("ConPrice", ui.CountinueScreen.transform, 0, 100, "");
		Button("BtnContinue", ui.CountinueScreen.transform, 0, -50, 300);
		Button("BtnNoThanks", ui.CountinueScreen.transform, 0, -200, 300);

		ui.GameOverScreen = Panel("GameOverScreen", canvas);
		Transform over = ui.GameOverScreen.transform;
		ui.tmGOScore = Label("GOScore", over, 0, 300, "");
		ui.tmCombo = Label("GOCombo", over, 0, 200, "");
		ui.tmBestscore = Label("GOBest", over, 0, 100, "");
		ui.tmBestcombo = Label("GOBestCombo", over, 0, 0, "");
		ui.tmCoins = Label("GOCoins", over, 0, -100, "");
		ui.tmSur = Label("SurvivalResult", over, 0, 250, "");
		ui.tmSur.gameObject.SetActive(false);
		// These four start inactive under the game-over screen; each name except OtherModeScore is
		// a Watched name.
		ui.othermodescore = Hidden("OtherModeScore", over);
		ui.survivalgameover = Hidden("SurvivalOver", over);
		ui.survivallevelcom = Hidden("LevelComplete", over);
		ui.BestScoreTxt = Hidden("NewBest", over);
		Button("BtnPlayAgain", over, 0, -250, 300);
		Button("BtnHomeOver", over, 0, -400, 300);

		GameObject shot = Shot("Shot");
		var bullet = With<Bullet>(shot);
		bullet.Speed = 15;
		bullet.YellowT = Trail("YellowTrail", shot.transform);
		bullet.PinkT = Trail("PinkTrail", shot.transform);
		bullet.WhiteT = Trail("WhiteTrail", shot.transform);
		bullet.BlackT = Trail("BlackTrail", shot.transform);
		ui.Bullet = Engine.MakePrefab(shot);
		ui.PinkMaterial = Mat("Pink", new Color(1, 0.4f, 0.7f));
		ui.YellowMaterial = Mat("Yellow", new Color(1, 0.9f, 0.2f));
		ui.BlackMaterial = Mat("Black", new Color(0, 0, 0));
		ui.WhiteMaterial = Mat("White", Color.white);
		ui.pinkobj = Obj("PinkGun", null, -1.5f, -4).transform;
		ui.yellowobj = Obj("YellowGun", null, 1.5f, -4).transform;
		// Each of Classic, Flash, Survival and Piano gets two guns, a pink-side one at x -1.5 and
		// a yellow-side one at x 1.5; all eight start active as children of the camera.
		ui.Classicpink = Gun("ClassicPink", cam, -1.5f);
		ui.Classicyellow = Gun("ClassicYellow", cam, 1.5f);
		ui.Flashpink = Gun("FlashPink", cam, -1.5f);
		ui.FlashYellow = Gun("FlashYellow", cam, 1.5f);
		ui.Survivalpink = Gun("SurvivalPink", cam, -1.5f);
		ui.Survivalyellow = Gun("SurvivalYellow", cam, 1.5f);
		ui.pianopink = Gun("PianoBlack", cam, -1.5f);
		ui.Pianoyellow = Gun("PianoWhite", cam, 1.5f);

		ui.heartparticle = Particles("HeartParticles", null);
		ui.Goplayeffect = Hidden("GoPlayEffect");
		ui.GameoverEffect = Hidden("GameoverEffect");
		ui.playbgeffect = Hidden("PlayBgEffect");
		ui.ConscreenBGEffect = Hidden("ConScreenBgEffect");
		ui.ButtonEffect = Hidden("ButtonEffect");
		ui.NormalStickEffect = Hidden("NormalStickEffect");
		ui.PowerStickEffect = Hidden("PowerStickEffect");

		GameObject best = Obj("BestScoreEffect", null, 0, 0);
		var bestEffect = With<BestScoreEffect>(best);
		bestEffect.Besteffect = new GameObject[3];
		// The three stars are inactive children, set into Besteffect before the object becomes the
		// Bestscoreparticle prefab.
		for (int i = 0; i < 3; i++) bestEffect.Besteffect[i] = Hidden("Star" + i, best.transform);
		ui.Bestscoreparticle = Engine.MakePrefab(best);
	}

	static GameObject Theme(string name, Color tint)
	{
		GameObject theme = Hidden(name);
		// The tint is on the Bg child, so activating the theme root shows the coloured background.
		Mesh(Obj("Bg", theme.transform, 0, 0, 5), tint);
		return theme;
	}

	static GameObject Stick(string name)
	{
		GameObject stick = Hidden(name);
		Mesh(stick, Color.white);
		Box(stick, 10, 0.5f);
		var s = With<StickScript>(stick);
		// Each stick starts inactive with a 10 × 0.5 box and two inactive note children.
		s.Mnote0 = Hidden("Note0", stick.transform);
		s.Mnote1 = Hidden("Note1", stick.transform);
		return stick;
	}

	static GameObject Arrow(string name)
	{
		GameObject arrow = Obj(name, null, 0, 0);
		With<SpriteRenderer>(arrow).sprite = Art(name);
		return Engine.MakePrefab(arrow);
	}

	static GameObject Panel(string name, Transform canvas)
	{
		GameObject screen = With<Image>(Ui(name, canvas, 0, 0, Screen.width, Screen.height)).gameObject;
		// A zero scale hides the panel without deactivating it, so its children stay active.
		screen.transform.localScale = Vector3.zero;
		return screen;
	}

	static GameObject Gun(string name, GameObject cam, float x)
	{
		// The gun is a child of the camera at local z 9.88, so with the camera at z -10 it ends up
		// at world z -0.12, just in front of the play plane. It also follows the camera as it
		// moves.
		GameObject gun = Obj(name, cam.transform, x, -4.5f, 9.88f);
		With<SpriteRenderer>(gun).sprite = Art(name);
		return gun;
	}
}
