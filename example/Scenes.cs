// The game's scenes, built in code with only the objects and inspector values that the scripts look up.
// Art is a blank placeholder: blank textures and silent clips that have a length.
using UnityEngine;

/// <summary>
/// Each scene is a builder method registered with Engine under its name; a builder creates objects
/// and fills the inspector fields the game's scripts read, and the order of creation follows what
/// those scripts need.
/// </summary>
public static class Scenes
{
	static bool registered;

	public static void Register()
	{
		// Calling Register a second time does nothing, so scenes are never registered twice.
		if (registered)
			return;
		registered = true;
		// BootScene passes 0 and each level passes its own number, 1 to 10; the menus and
		// AndroidLoader pass -1.
		Engine.RegisterScene("BootScene", 0, Boot);
		for (int n = 1; n <= 10; n++)
		{
			// The loop variable is copied because a C# for loop shares one variable across
			// iterations; capturing n itself would make every level lambda see 11.
			int level = n;
			Engine.RegisterScene("Level" + n, n, () => Level(level));
		}
		Engine.RegisterScene("MainMenu", -1, MainMenu);
		Engine.RegisterScene("SelectLevel", -1, SelectLevel);
		Engine.RegisterScene("CarUpgrades", -1, CarUpgrades);
		// The AndroidLoader scene is a single object carrying the AndroidLoader script.
		Engine.RegisterScene("AndroidLoader", -1, () => Obj("AndroidLoader").AddComponent<AndroidLoader>());
	}

	#region Helpers

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent;
		// SetActive comes last.
		if (parent != null)
			go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static GameObject[] Objs(string name, GameObject parent, int count)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++)
			list[i] = Obj(name + (i + 1), parent, active: false);
		return list;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The clip is mono at 44100 Hz with seconds × 44100 samples, so its length equals the seconds
	/// given: 120 gives 5,292,000 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

	/// <summary>
	/// The texture defaults to 4×4 pixels; callers pass real screen sizes where the size is read.
	/// </summary>
	static Texture2D Blank(string name, int width = 4, int height = 4) { return new Texture2D(width, height) { name = name }; }

	static T AddCollider<T>(GameObject go, string tag = null) where T : Collider
	{
		// The tag changes only when one is given, so untagged calls keep the object's tag.
		if (tag != null)
			go.tag = tag;
		return go.AddComponent<T>();
	}

	static ParticleSystem Particles(string name, GameObject parent, float duration = 1f, bool active = true, bool emitting = true)
	{
		ParticleSystem ps = Obj(name, parent, active: active).AddComponent<ParticleSystem>();
		ps.duration = duration;
		// enableEmission can be off while the object stays active, which is how the dust and smoke
		// start.
		ps.enableEmission = emitting;
		return ps;
	}

	static void Fade(bool fadingIn)
	{
		ScreenFadeInOut fade = Obj("ScreenFade").AddComponent<ScreenFadeInOut>();
		fade.FadeOutTexture = Blank("Fade");
		fade.loadingStyle = new GUIStyle();
		// Levels pass true, so their fade plays as the scene starts; the menus pass false. Both
		// fades last 0.5 s.
		fade.PlayOnAwake = fadingIn;
		fade.StartFadingIn = fadingIn;
		fade.FadeInDuration = 0.5f;
		fade.FadeOutDuration = 0.5f;
	}

	// The coins shop of every scene; its Start must run before the scene's manager hides it.
	static GameObject Shop(out CoinPurchasesManager shop)
	{
		GameObject root = Obj("ShopMenu");
		shop = root.AddComponent<CoinPurchasesManager>();
		shop.coins = new ItemPurchase[3];
		shop.premiumCoins = new ItemPurchase[3];
		// Coins and nuts packs share prices by index: pack 2 is 3000 coins or 30 nuts, each at
		// 1.99.
		int[] coins = { 1000, 3000, 10000 }, nuts = { 10, 30, 100 };
		float[] prices = { 0.99f, 1.99f, 4.99f };
		for (int i = 0; i < 3; i++)
		{
			// Labels are named by pack number from 1, so coins[0] shows in CoinsPack1Price and
			// CoinsPack1Count.
			shop.coins[i] = new ItemPurchase { priceLabel = Label("CoinsPack" + (i + 1) + "Price", root), numItemsLabel = Label("CoinsPack" + (i + 1) + "Count", root), numItems = coins[i], price = prices[i] };
			shop.premiumCoins[i] = new ItemPurchase { priceLabel = Label("NutsPack" + (i + 1) + "Price", root), numItemsLabel = Label("NutsPack" + (i + 1) + "Count", root), numItems = nuts[i], price = prices[i] };
		}
		// The X2 item has its own labels and sells a count of 2 at 1.99.
		shop.X2 = new ItemPurchase { priceLabel = Label("X2Price", root), numItemsLabel = Label("X2Count", root), numItems = 2, price = 1.99f };
		shop.freeCoins = 100;
		shop.purchaseSound = Clip("Purchase");
		return root;
	}

	/// <summary>
	/// The two labels and the button go out through out parameters, so callers can bind them
	/// straight to their manager's fields.
	/// </summary>
	static GameObject TopBar(out UILabel coins, out UILabel nuts, out GameObject button)
	{
		GameObject root = Obj("TopBar");
		coins = Label("CoinsLabel", root);
		nuts = Label("NutsLabel", root);
		button = Obj("TopBarButton", root);
		button.AddComponent<UIButton>();
		return root;
	}

	#endregion

	static void Boot()
	{
		GameObject ga = Obj("GA");
		ga.AddComponent<AlleTro.Bridge>();
		// The analytics object made just above is handed to AppEventHandler as its GA object.
		Obj("AppEventHandler").AddComponent<AppEventHandler>().GA_GameObject = ga;

		GameObject audio = Obj("AudioManager");
		AudioSource music = audio.AddComponent<AudioSource>();
		music.clip = Clip("Music", 120);
		music.loop = true;
		AudioManager manager = audio.AddComponent<AudioManager>();
		// The music source is added before the AudioManager so it can be assigned to the manager
		// here.
		manager.sourceMusic = music;
		manager.sourceMusicVolume = 0.8f;

		UpgradeController upgrades = Obj("UpgradeController").AddComponent<UpgradeController>();
		// Eight prices against nine upgrade levels; each level scales with its index i, so level 0
		// is all zeros and level 3 gives life 6, maxFuel 15, maxTorqueAccelerate 30.
		upgrades.prices = new int[] { 100, 200, 300, 400, 500, 600, 5, 10 };
		upgrades.premiumCoinsUpgrade = 2;
		upgrades.upgrades = new Upgrade[9];
		for (int i = 0; i < 9; i++)
			upgrades.upgrades[i] = new Upgrade { life = 2 * i, maxFuel = 5 * i, TimeSubFuelIdle = 0.1f * i, TimeSubFuelMoving = 0.05f * i, torqueOnAir = 2 * i, suspension = 0.01f * i, maxTorqueAccelerate = 10 * i, maxTorqueDecelerate = 5 * i, maxTorqueBreak = 10 * i };
	}

	static void MainMenu()
	{
		GameObject camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		Transform[] positions = new Transform[4];
		for (int i = 0; i < 4; i++)
			positions[i] = Obj("CameraPosition" + i, null, 10 * i, 2, -8).transform;
		camera.AddComponent<MainMenuCam>().cameraPositions = positions;

		CarsPurchasesManager cars = Obj("CarPurchasesManager").AddComponent<CarsPurchasesManager>();
		// Prices and coin types are indexed by truck as CarsPurchasesManager reads them: truck 0
		// costs 0 and so always passes TryToPurchase's check, while truck 3 costs 20 nuts.
		cars.prices = new int[] { 0, 100, 1000, 20 };
		cars.coinTypes = new PurchasesManager.CoinType[] { PurchasesManager.CoinType.NORMAL, PurchasesManager.CoinType.NORMAL, PurchasesManager.CoinType.NORMAL, PurchasesManager.CoinType.PREMIUM };

		CoinPurchasesManager shop;
		GameObject shopRoot = Shop(out shop);
		Obj("SwipeController").AddComponent<SwipeController>();
		Obj("TouchController").AddComponent<TouchController>().rayCamera = camera.GetComponent<Camera>();
		Fade(false);

		GameObject go = Obj("MainMenu");
		// The shop holds the object of the scene's manager; every scene sets this right after
		// building its shop.
		shop.GUISceneController = go;
		MainMenuSoundController sounds = go.AddComponent<MainMenuSoundController>();
		sounds.yawSound = Clip("Yaw");
		sounds.engineSources = new AudioSource[4];
		// Four engine sources, one per camera stop, each loops a two-second clip and carries a
		// TweenVolume aimed at 0.6.
		for (int i = 0; i < 4; i++)
		{
			GameObject engine = Obj("Engine" + i, go);
			sounds.engineSources[i] = engine.AddComponent<AudioSource>();
			sounds.engineSources[i].clip = Clip("Engine" + i, 2);
			sounds.engineSources[i].loop = true;
			engine.AddComponent<TweenVolume>().to = 0.6f;
		}

		MainMenuManager menu = go.AddComponent<MainMenuManager>();
		menu.cameraPositions = positions;
		menu.mainMenuRoot = Obj("MainMenuRoot");
		menu.optionsMenuRoot = Obj("OptionsMenuRoot");
		menu.shopMenuRoot = shopRoot;
		menu.backgroundRoot = Obj("BackgroundRoot");
		UILabel coins, nuts;
		// menu.topBarButton is a field, so it can be filled by out directly; the labels pass
		// through locals first.
		menu.topBarRoot = TopBar(out coins, out nuts, out menu.topBarButton);
		menu.coinsLabel = coins;
		menu.premiumCoinsLabel = nuts;
		GameObject root = menu.mainMenuRoot;
		menu.MoreGamesBadgeLabel = Label("MoreGamesBadge", root).gameObject;
		menu.MoreGamesBadgeSprite = Obj("MoreGamesBadgeSprite", root);
		menu.carPrice = Label("CarPrice", root);
		menu.playArrow = Obj("PlayArrow", root);
		menu.playButton = Obj("PlayButton", root).AddComponent<UIButton>();
		menu.coinIcon = Obj("CoinIcon", root);
		menu.premiumCoinIcon = Obj("NutIcon", root);
		// Each upgrade row gets eight inactive nut markers from Nuts.
		menu.lifeUpgradeSprites = Nuts("LifeNut", root);
		menu.powerUpgradeSprites = Nuts("PowerNut", root);
		menu.fuelUpgradeSprites = Nuts("FuelNut", root);
		menu.controlUpgradeSprites = Nuts("ControlNut", root);
		menu.soundOn = Obj("SoundOn", menu.optionsMenuRoot);
		menu.soundOff = Obj("SoundOff", menu.optionsMenuRoot);

		// One background carries four textures at fixed pixel sizes, from 960×640 to 2048×1536,
		// for GUITextureResolution to pick from.
		UITexture background = Obj("Background").AddComponent<UITexture>();
		GUITextureResolution resolution = background.gameObject.AddComponent<GUITextureResolution>();
		resolution.texIpad = Blank("BackgroundiPad", 1024, 768);
		resolution.texIpadX2 = Blank("BackgroundiPad@2x", 2048, 1536);
		resolution.texIphone960X2 = Blank("BackgroundiPhone960", 960, 640);
		resolution.texIphone1136X2 = Blank("BackgroundiPhone1136", 1136, 640);
		resolution.calculatePixelSize = true;
	}

	static Transform[] Nuts(string name, GameObject parent)
	{
		// Nuts returns the transforms of eight inactive objects built by Objs, named from 1 to 8.
		GameObject[] nuts = Objs(name, parent, 8);
		Transform[] list = new Transform[8];
		for (int i = 0; i < 8; i++)
			list[i] = nuts[i].transform;
		return list;
	}

	static void SelectLevel()
	{
		CoinPurchasesManager shop;
		GameObject shopRoot = Shop(out shop);
		Fade(false);

		GameObject go = Obj("SelectLevel");
		shop.GUISceneController = go;
		SelectLevelManager manager = go.AddComponent<SelectLevelManager>();
		manager.selectLevelMenuRoot = Obj("LevelsRoot");
		manager.shopMenuRoot = shopRoot;
		manager.topBarRoot = TopBar(out manager.coinsLabel, out manager.premiumCoinsLabel, out manager.topBarButton);
		manager.padLockSound = Clip("Padlock");
		manager.normalSound = Clip("Click");
		// Button n fills levels[n - 1], so Level1Button is levels[0].
		manager.levels = new GUILevel[10];
		for (int n = 1; n <= 10; n++)
		{
			GameObject button = Obj("Level" + n + "Button", manager.selectLevelMenuRoot);
			GUILevel level = manager.levels[n - 1] = new GUILevel();
			level.levelButton = button.AddComponent<UISprite>();
			button.AddComponent<UIButton>();
			button.AddComponent<UIPlaySound>();
			level.padlock = Obj("Level" + n + "Padlock", button);
			// Each padlock's TweenScale targets 1.2 in x and y and keeps z at 1.
			level.padlock.AddComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1);
			// Each of the three stars has a gold and an empty object, both under the level's
			// button.
			level.leftStar_Gold = Obj("Level" + n + "LeftStarGold", button);
			level.leftStar_Empty = Obj("Level" + n + "LeftStarEmpty", button);
			level.centerStar_Gold = Obj("Level" + n + "CenterStarGold", button);
			level.centerStar_Empty = Obj("Level" + n + "CenterStarEmpty", button);
			level.rightStar_Gold = Obj("Level" + n + "RightStarGold", button);
			level.rightStar_Empty = Obj("Level" + n + "RightStarEmpty", button);
		}
	}

	static void CarUpgrades()
	{
		CoinPurchasesManager shop;
		GameObject shopRoot = Shop(out shop);
		Fade(false);

		GameObject go = Obj("CarUpgrades");
		shop.GUISceneController = go;
		UpgradeManager manager = go.AddComponent<UpgradeManager>();
		manager.shopMenuRoot = shopRoot;
		GameObject root = manager.upgradesRoot = Obj("UpgradesRoot");
		manager.topBarRoot = TopBar(out manager.coinsLabel, out manager.premiumCoinsLabel, out manager.topBarButton);
		manager.MoreGamesBadgeLabel = Label("MoreGamesBadge", root).gameObject;
		manager.MoreGamesBadgeSprite = Obj("MoreGamesBadgeSprite", root);
		// Each of the four upgrade kinds has a button, eight inactive arrows and a price label;
		// four inactive coin and four inactive nut sprites follow.
		manager.lifeUpgradeButton = Obj("LifeButton", root).AddComponent<UIButton>();
		manager.powerUpgradeButton = Obj("PowerButton", root).AddComponent<UIButton>();
		manager.fuelUpgradeButton = Obj("FuelButton", root).AddComponent<UIButton>();
		manager.controlUpgradeButton = Obj("ControlButton", root).AddComponent<UIButton>();
		manager.lifeUpgradeSprites = Objs("LifeArrow", root, 8);
		manager.powerUpgradeSprites = Objs("PowerArrow", root, 8);
		manager.fuelUpgradeSprites = Objs("FuelArrow", root, 8);
		manager.controlUpgradeSprites = Objs("ControlArrow", root, 8);
		manager.lifeUpgrade_Price = Label("LifePrice", root);
		manager.powerUpgrade_Price = Label("PowerPrice", root);
		manager.fuelUpgrade_Price = Label("FuelPrice", root);
		manager.controlUpgrade_Price = Label("ControlPrice", root);
		manager.x2_Price = Label("X2Price", root);
		manager.x2_Button = Obj("X2Button", root).AddComponent<UIButton>();
		manager.upgradeCoinSprite = Objs("UpgradeCoin", root, 4);
		manager.upgradePremiumCoinSprite = Objs("UpgradeNut", root, 4);
	}

	#region Levels

	static void Level(int number)
	{
		LevelController level = Obj("LevelController").AddComponent<LevelController>();
		// The level number goes into LevelController; the score waits two seconds whether the
		// level is won or lost.
		level.levelNumber = number;
		level.timeToShowScoreIfWin = 2;
		level.timeToShowScoreIfLose = 2;
		level.goSound = Clip("Go");
		// The countdown particles run for three seconds and are a child of the level controller.
		level.countDownPSystem = Particles("CountDown", level.gameObject, 3f);
		level.startTransform = Obj("Start", null, 0, 1, 0).transform;
		level.cars = new Transform[4];
		for (int i = 0; i < 4; i++)
			level.cars[i] = Truck(i).transform;
		GameObject checkPoint = Obj("CheckPointController");
		// The checkpoint controller is passed to Engine.MakePrefab before its script is added, as
		// Truck does.
		Engine.MakePrefab(checkPoint);
		checkPoint.AddComponent<CheckPointController>().checkPointSound = Clip("CheckPoint");
		level.checkPointControllerTR = checkPoint.transform;
		level.NutsRoot = Obj("Nuts");
		// Nuts sit at x = 60 and 160 under the Nuts root that LevelController receives.
		Pickable<PremiumCoin>("Nut1", level.NutsRoot, 60);
		Pickable<PremiumCoin>("Nut2", level.NutsRoot, 160);

		CoinPurchasesManager shop;
		GameObject shopRoot = Shop(out shop);
		GameObject gui = Obj("GUI");
		shop.GUISceneController = gui;
		GUIController hud = gui.AddComponent<GUIController>();
		hud.shopMenuRoot = shopRoot;
		hud.hudRoot = Obj("HUD", gui);
		hud.timeLabel = Label("TimeLabel", hud.hudRoot);
		hud.coinsLabel = Label("CoinsLabel", hud.hudRoot);
		hud.premiumCoinsLabel = Label("NutsLabel", hud.hudRoot);
		hud.distanceLabel = Label("DistanceLabel", hud.hudRoot);
		hud.fuelLabel = Label("FuelLabel", hud.hudRoot);
		hud.lifeBar = Obj("LifeBar", hud.hudRoot);
		hud.lifeLabel = Label("LifeLabel", hud.lifeBar);
		// Three HUD stars and three score stars are made inactive by Objs.
		hud.levelStars = Objs("HUDStar", hud.hudRoot, 3);
		hud.checkPointLabel = Label("CheckPointLabel", hud.hudRoot, "CHECK POINT!");
		hud.pauseMenuRoot = Obj("PauseMenu", gui);
		hud.continueGameRoot = Obj("ContinueMenu", gui);
		Label("ContinueQuestion", hud.continueGameRoot, "Watch a video to continue from the check point?");
		hud.scoreMenuRoot = Obj("ScoreMenu", gui);
		hud.scoreTitleLabel = Label("ScoreTitle", hud.scoreMenuRoot);
		hud.scoreTimeLabel = Label("ScoreTime", hud.scoreMenuRoot);
		hud.scoreCoinsLabel = Label("ScoreCoins", hud.scoreMenuRoot);
		hud.scorePremiumCoinsLabel = Label("ScoreNuts", hud.scoreMenuRoot);
		hud.scoreStars = Objs("ScoreStar", hud.scoreMenuRoot, 3);
		// The total labels sit under the shop root, not the HUD.
		hud.totalCoinsLabel = Label("TotalCoins", shopRoot);
		hud.totalPremiumCoinsLabel = Label("TotalNuts", shopRoot);

		Obj("InputController").AddComponent<InputController>();
		Fade(true);
		Obj("PitchCoinController").AddComponent<PitchCoinController>();
		LevelCamera();

		// The goal is at x = 250, the far end of the track, whose features in order of x are: coin
		// 20, ramp 30, star 40, sand 50, nut 60, pendulum 70, fuel 80, crate 90, nitro 100, tile
		// 110, checkpoint 120, elevator 130, enemy 140, special area 150, nut 160.
		GameObject goal = Obj("Goal", null, 250, 0, 0);
		AddCollider<BoxCollider>(goal);
		GoalTrigger trigger = goal.AddComponent<GoalTrigger>();
		trigger.winSound = Clip("Win");
		// The goal particles start on an inactive object.
		trigger.goalParticles = new ParticleSystem[] { Particles("GoalParticles", goal, active: false) };
		trigger.camPosition = Obj("GoalCamPosition", goal, 0, 5, -10).transform;

		Pickable<Coin>("Coin", null, 20).value = 5;
		Pickable<GoldStar>("Star", null, 40);
		Pickable<FuelPack>("FuelPack", null, 80);
		Nitro nitro = Pickable<Nitro>("Nitro", null, 100);
		nitro.timeDuration = 2;
		nitro.nitroXForce = 5;
		Track();
	}

	/// <summary>
	/// Every pickable gets a box collider, a Renderer, an Animator, a Halo child with its own
	/// Renderer, a sound named after it and half-second particles; the component is returned so
	/// callers set the fields of its type.
	/// </summary>
	static T Pickable<T>(string name, GameObject parent, float x) where T : PickableItem
	{
		GameObject go = Obj(name, parent, x, 1, 0);
		AddCollider<BoxCollider>(go);
		go.AddComponent<Renderer>();
		go.AddComponent<Animator>();
		Obj("Halo", go).AddComponent<Renderer>();
		T item = go.AddComponent<T>();
		item.useHalo = true;
		item.soundClip = Clip(name + "Sound");
		item.particle = Particles(name + "Particles", go, 0.5f);
		return item;
	}

	static void LevelCamera()
	{
		// The camera starts at (0, 3, -12), the same point as idlePos.
		GameObject camera = Obj("Main Camera", null, 0, 3, -12);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		AddCollider<SphereCollider>(camera);
		CamMovement movement = camera.AddComponent<CamMovement>();
		// Accelerating moves the camera 4 ahead along x and reversing 4 behind, both pulled back
		// to z = -14.
		movement.idlePos = new Vector3(0, 3, -12);
		movement.accePos = new Vector3(4, 3, -14);
		movement.reversePos = new Vector3(-4, 3, -14);
		movement.lerpDuration = 2;
		GameObject focusParent = Obj("CameraFocusParent");
		movement.cameraFocusParent = focusParent.transform;
		movement.cameraFocus = Obj("CameraFocus", focusParent).transform;
		movement.idleCamFocTr = Obj("IdleFocus", focusParent).transform;
		// The focus points sit 3 ahead of and 3 behind the focus parent along x.
		movement.acceCamFocTr = Obj("AccelerateFocus", focusParent, 3, 0, 0).transform;
		movement.reverseCamFocTr = Obj("ReverseFocus", focusParent, -3, 0, 0).transform;
		// The special area activator starts inactive, as a child of the camera.
		movement.specialAreaActivator = Obj("SpecialAreaActivator", camera, active: false).transform;
	}

	// The truck prefab: made once per truck, as the level's inspector holds four.
	static GameObject Truck(int index)
	{
		GameObject truck = Obj("Truck" + index);
		Engine.MakePrefab(truck);
		truck.tag = "Player";
		// A 90° yaw turns the truck's local z onto world +x, so the forward offsets of wheels and
		// detectors lie along the track's x axis.
		truck.transform.rotation = Quaternion.Euler(0, 90, 0);
		Rigidbody body = truck.AddComponent<Rigidbody>();
		// With Z position and X and Y rotation frozen, the truck moves only in the XY plane and
		// only pitches around Z.
		body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		truck.AddComponent<BoxCollider>();
		truck.AddComponent<HealthController>().initLifePoints = 10;

		CarController car = truck.AddComponent<CarController>();
		// Truck 0 drives the back wheels, truck 1 the front and trucks 2 and 3 all four;
		// accelerating torque rises by 20 per index, 100 to 160.
		car.carWheelDrive = index == 0 ? CarController.wheelDrive.back : index == 1 ? CarController.wheelDrive.front : CarController.wheelDrive.four;
		car.maxTorqueAccelerate = 100 + 20 * index;
		car.maxTorqueDecelerate = 60;
		car.maxTorqueBreak = 200;
		car.torqueOnAir = 20;
		car.suspension = 0.1f;
		car.wheelReturnSpeed = 1;
		car.maxFuel = 20;
		car.timeSubFuelIdle = 2;
		car.timeSubFuelMoving = 1;
		// Wheels sit 1.5 ahead or behind and 0.8 to either side of the truck's centre.
		car.FRWheel = Wheel("FR", truck, 1.5f, 0.8f);
		car.FLWheel = Wheel("FL", truck, 1.5f, -0.8f);
		car.BRWheel = Wheel("BR", truck, -1.5f, 0.8f);
		car.BLWheel = Wheel("BL", truck, -1.5f, -0.8f);

		SoundController sound = truck.AddComponent<SoundController>();
		sound.nitroEffect = Clip("NitroLoop", 2);
		sound.nitroExplode = Clip("NitroBang");
		sound.explodeClip = Clip("Explosion", 2);
		sound.hitClip = Clip("Hit");
		sound.groundClip = Clip("Landing");
		sound.engineClip = Clip("Engine", 2);
		// The chained assignment sets all three volumes to 1.
		sound.explodeVolume = sound.hitVolume = sound.groundVolume = 1;
		sound.engineVolume = 0.7f;
		sound.idlePitch = 1;
		sound.accPitch = 1.6f;
		sound.reverPitch = 1.3f;
		sound.brakePitch = 0.8f;
		sound.accPitchSpeed = sound.idlePitchSpeed = sound.brakingPitchSpeed = sound.reversePitchSpeed = 1;

		ParticleSystemController particles = truck.AddComponent<ParticleSystemController>();
		particles.velMinParticle = 1;
		// The dust and smoke systems start not emitting, and the nitro sparks start on an inactive
		// object.
		particles.wheelsParticles = new ParticleSystem[] { Particles("DustBack", truck, emitting: false), Particles("DustFront", truck, emitting: false) };
		particles.nitroSparks = new ParticleSystem[] { Particles("NitroSparks", truck, 0.5f, false) };
		particles.nitroSmoke = new ParticleSystem[] { Particles("NitroSmoke", truck, emitting: false) };
		particles.explodeParticles = Particles("Explosion", truck, 2f);

		// The body collider is a child tagged "BodyCar", half a unit above the truck's origin.
		AddCollider<BoxCollider>(Obj("Body", truck, 0, 0.5f, 0), "BodyCar");
		Detector("FrontDetector", truck, CollisionDetection.Colliders.Front, 2.5f, 0);
		Detector("BackDetector", truck, CollisionDetection.Colliders.Back, -2.5f, 0);
		Detector("TopDetector", truck, CollisionDetection.Colliders.Top, 0, 1.5f);
		return truck;
	}

	static WheelController Wheel(string place, GameObject truck, float forward, float side)
	{
		// The local x is the side offset and the local z the forward one, so after the truck's yaw
		// the forward offset runs along world x.
		WheelCollider collider = AddCollider<WheelCollider>(Obj("Collider" + place, truck, side, 0, forward));
		// The visual wheel sits 0.3 below its collider.
		GameObject wheel = Obj("Wheel" + place, truck, side, -0.3f, forward);
		WheelController controller = wheel.AddComponent<WheelController>();
		controller.wheelColl = collider;
		GameObject wheelBody = Obj("WheelBody" + place, wheel);
		Rigidbody body = wheelBody.AddComponent<Rigidbody>();
		// The wheel body is kinematic and gravity-free, and its sphere collider starts disabled.
		body.isKinematic = true;
		body.useGravity = false;
		AddCollider<SphereCollider>(wheelBody).enabled = false;
		return controller;
	}

	static void Detector(string name, GameObject truck, CollisionDetection.Colliders part, float forward, float up)
	{
		// Detectors sit at 2.5 ahead, 2.5 behind and 1.5 above the truck's origin, with one second
		// between hits.
		GameObject go = Obj(name, truck, 0, up, forward);
		AddCollider<BoxCollider>(go);
		CollisionDetection detection = go.AddComponent<CollisionDetection>();
		detection.thisCollider = part;
		detection.timeBetweenHits = 1;
		// Hit sparks start on an inactive object, a child of the detector.
		detection.hitParticleSystem = Particles(name + "Sparks", go, 0.5f, false);
	}

	// One of each track feature.
	static void Track()
	{
		GameObject ramp = Obj("NitroRamp", null, 30, 0, 0);
		AddCollider<BoxCollider>(ramp);
		// The ramp pushes with 3, less than the nitro pickup's 5.
		ramp.AddComponent<NitroRampTrigger>().nitroXForce = 3;

		GameObject sand = Obj("QuickSand", null, 50, 0, 0);
		AddCollider<BoxCollider>(sand);
		// Quicksand caps the car's velocity at 4.
		sand.AddComponent<QuickSandTrigger>().maxCarVelocity = 4;

		GameObject pendulum = Obj("Pendulum", null, 70, 2, 1);
		AddCollider<BoxCollider>(pendulum);
		// The pendulum's AudioSource is added here, with the swing clip on its trigger.
		pendulum.AddComponent<AudioSource>();
		pendulum.AddComponent<PendulumTrigger>().movingSound = Clip("PendulumSwing", 2);

		// The dead plane lies 20 units below the track.
		GameObject deadPlane = Obj("DeadPlane", null, 0, -20, 0);
		AddCollider<BoxCollider>(deadPlane);
		deadPlane.AddComponent<DeadPlane>();

		GameObject crate = Obj("Crate", null, 90, 1, 1);
		// The crate's rigidbody is not kinematic, so physics moves it; its hit force is 10 along x
		// and 2 along z, clamped to ±10.
		crate.AddComponent<Rigidbody>();
		AddCollider<BoxCollider>(crate);
		DestruibleItem item = crate.AddComponent<DestruibleItem>();
		item.XForce = 10;
		item.ZForce = 2;
		item.minClamp = -10;
		item.maxClamp = 10;
		item.hitSound = Clip("CrateHit");

		GameObject tile = Obj("Tile", null, 110, 0, 0);
		AddCollider<BoxCollider>(tile);
		tile.AddComponent<Animator>();
		DestruibleTile destruible = tile.AddComponent<DestruibleTile>();
		destruible.timeBeforeDestroy = 0.5f;
		destruible.destroySound = Clip("TileBreak");
		destruible.pieces = new Transform[2];
		// Two kinematic tile pieces sit at local x = 0 and 1 under the tile.
		for (int i = 0; i < 2; i++)
		{
			GameObject piece = Obj("TilePiece" + (i + 1), tile, i, 0, 0);
			piece.AddComponent<Rigidbody>().isKinematic = true;
			destruible.pieces[i] = piece.transform;
		}

		Elevator elevator = Obj("Elevator", null, 130, 0, 0).AddComponent<Elevator>();
		elevator.speed = 60;
		elevator.startPoint = Obj("ElevatorBottom", null, 130, 0, 0).transform;
		// The elevator runs at speed 60 between y = 0 and y = 10, both at x = 130.
		elevator.finishPoint = Obj("ElevatorTop", null, 130, 10, 0).transform;

		CloudsManager clouds = Obj("Clouds").AddComponent<CloudsManager>();
		clouds.speed = 30;
		clouds.initPoint = Obj("CloudsStart", null, -50, 30, 20).transform;
		clouds.finishPoint = Obj("CloudsEnd", null, 300, 30, 20).transform;
		// The clouds travel from x = -50 to 300 at speed 30; the two clouds start at 0 and 289.9.
		clouds.clouds = new Transform[] { Obj("Cloud1", null, 0, 30, 20).transform, Obj("Cloud2", null, 289.9f, 30, 20).transform };

		GameObject area = Obj("SpecialArea", null, 150, 0, 0);
		AddCollider<BoxCollider>(area);
		// camPosition is a plain Vector3, not a transform.
		area.AddComponent<SpecialArea>().camPosition = new Vector3(0, 8, -20);

		GameObject checkPoint = Obj("CheckPoint", null, 120, 0, 0);
		AddCollider<BoxCollider>(checkPoint);
		CheckPointTrigger cp = checkPoint.AddComponent<CheckPointTrigger>();
		// The restart point is a child one unit up, so in the world it lies at (120, 1, 0); the
		// barricade starts inactive 5 units behind.
		cp.reStartTransform = Obj("ReStart", checkPoint, 0, 1, 0).transform;
		cp.barricades = new Transform[] { Obj("Barricade", checkPoint, -5, 0, 0, false).transform };

		// The enemy is only a box collider tagged "Enemy", with no script.
		AddCollider<BoxCollider>(Obj("Enemy", null, 140, 1, 0), "Enemy");
	}

	#endregion
}
