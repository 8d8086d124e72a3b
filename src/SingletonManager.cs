/*
 * Holds one process-wide store of player progress and session state for a Unity game, and mirrors
 * the persistent part of it to PlayerPrefs under fixed string keys. The first read of Instance
 * builds the object and runs LoadData. LoadData pulls each stored key into its field or, where a
 * key is absent, seeds PlayerPrefs with the field's initial value. SaveData writes the same keys
 * back from the current fields, and ResetData overwrites them with the initial defaults without
 * touching the fields. Public reference fields hold scene components for other code to reach
 * through Instance, and a helper refreshes an NGUI panel.
 */
using UnityEngine;

/// <summary>
/// Plain class rather than a MonoBehaviour, so it is not attached to any scene object and lives as
/// long as the static instance field refers to it.
/// </summary>
public class SingletonManager
{
	#region Singleton Settings
	
	/// <summary>
	/// None of the component references is assigned anywhere in this class. They stay null until
	/// other code sets them, and they are never saved or loaded.
	/// </summary>
	public MainMenuManager mainMenu;
	
	public SelectLevelManager selectLevel;
	
	/// <summary>
	/// Persisted under the key "indexSelectedCar" by LoadData, SaveData and ResetData, with a
	/// default of 0.
	/// </summary>
	public int indexSelectedCar = 0;
	
	/// <summary>
	/// Unlike indexSelectedCar, this index is never written to PlayerPrefs, so it starts again at 0
	/// on every launch.
	/// </summary>
	public int indexSelectedLevel = 0;
	
	public UpgradeController upgradeController;
	
	public LevelController levelController;
	
	public CheckPointController checkPointController;
	
	public CarController carController;
	
	public HealthController healthController;
	
	public ParticleSystemController particleSystemController;
	
	public SoundController soundController;
	
	public GUIController guiController;
	
	public InputController inputController;
	
	public CoinPurchasesManager coinsPurchasesManager;
	
	public UpgradeManager upgradeManager;
	
	public AlleTro.Bridge GABridge;
	
	public AudioManager audioManager;
	
	/// <summary>
	/// Kept as an int rather than a bool because its key is read and written with GetInt and
	/// SetInt. The default of 1 is used both here and in ResetData.
	/// </summary>
	private int isFirstTimePlaying = 1;
	
	private int isSoundEnabled = 1;
	
	/// <summary>
	/// Ten levels, each with an int star count (GetInt/SetInt) and a float time
	/// (GetFloat/SetFloat). Their keys are "LevelNGoldStars" and "LevelNMaxTime" with N from 1 to
	/// 10, and all of them default to 0.
	/// </summary>
	private int level1GoldStars = 0;
	
	private float level1MaxTime = 0;
	
	private int level2GoldStars = 0;
	
	private float level2MaxTime = 0;
	
	private int level3GoldStars = 0;
	
	private float level3MaxTime = 0;
	
	private int level4GoldStars = 0;
	
	private float level4MaxTime = 0;
	
	private int level5GoldStars = 0;
	
	private float level5MaxTime = 0;
	
	private int level6GoldStars = 0;
	
	private float level6MaxTime = 0;
	
	private int level7GoldStars = 0;
	
	private float level7MaxTime = 0;
	
	private int level8GoldStars = 0;
	
	private float level8MaxTime = 0;
	
	private int level9GoldStars = 0;
	
	private float level9MaxTime = 0;
	
	private int level10GoldStars = 0;
	
	private float level10MaxTime = 0;
	
	private int coinsEarned = 0;
	
	private int premiumCoinsEarned = 0;
	
	/// <summary>
	/// Defaults to 1, and ResetData restores the same 1.
	/// </summary>
	private int x2Multiplier = 1;
	
	/// <summary>
	/// Car 00 starts as purchased (1) while cars 01 to 03 start at 0; ResetData restores the same
	/// pattern.
	/// </summary>
	private int car00Purchased = 1;
	
	private int car01Purchased = 0;
	
	private int car02Purchased = 0;
	
	private int car03Purchased = 0;
	
	/// <summary>
	/// Upgrade levels for four cars with four stats each. Their property setters accept only values
	/// up to 8.
	/// </summary>
	private int car00Life = 0;
	
	private int car00Fuel = 0;
	
	private int car00Control = 0;
	
	private int car00Power = 0;
	
	private int car01Life = 0;
	
	private int car01Fuel = 0;
	
	private int car01Control = 0;
	
	private int car01Power = 0;
	
	private int car02Life = 0;
	
	private int car02Fuel = 0;
	
	private int car02Control = 0;
	
	private int car02Power = 0;
	
	private int car03Life = 0;
	
	private int car03Fuel = 0;
	
	private int car03Control = 0;
	
	private int car03Power = 0;
	
	/// <summary>
	/// Int-backed flags exposed through bool properties: any value above 0 reads as true, and a
	/// write stores 1 or 0. Example: a stored 3 loads as true and is saved back as 1.
	/// </summary>
	private int playerHasPlayed = 0;
	
	/// <summary>
	/// Exposed as PlayerConnectionAttemps and persisted under a key of that same spelling.
	/// </summary>
	private int connectionAttemps = 0;
	
	private int outOfFuel = 0;
	
	private int survivor = 0;
	
	private int starsCollector = 0;
	
	private int coinsCollector = 0;
	
	private int nutsCollector = 0;

	/// <summary>
	/// Session-only state. None of the fields from here down is read by LoadData or written by
	/// SaveData or ResetData, except gameCenterAuth, which is persisted as 1 or 0.
	/// </summary>
	private bool everyPlayReady = false;
	
	private bool everyPlayRecordingFinished = false;
	
	private bool gameCenterAuth = false;
	
	private bool playerBuying = false;
	
	private bool showingAd = false;
	
	private bool showingMoreGames = false;
	
	private int badge = 0;
	
	private int gamesPlayed = 0;
	
	/// <summary>
	/// Starts as the empty string, and nothing here checks what is assigned to it.
	/// </summary>
	private string packageToBuy = string.Empty;
	
	private bool shouldShowLeaderboards = false;
	

	/// <summary>
	/// Private, so the only way to get an instance is the Instance property.
	/// </summary>
	private SingletonManager ()
	{
	}

	/// <summary>
	/// Null until Instance is first read; LoadData runs on that first read.
	/// </summary>
	private static SingletonManager instance = null;
	
	/// <summary>
	/// Creates the single instance lazily. The first read constructs it and loads from PlayerPrefs
	/// before returning, so callers see the stored values or, for missing keys, the initializers.
	/// Later reads return the same object without loading again.
	/// </summary>
	public static SingletonManager Instance
	{
	    get
	    {
			if(instance == null)
			{
				instance = new SingletonManager();

				// instance is assigned before loading, so an Instance read made during the load
				// would return this object instead of building a second one.
				instance.LoadData();
			}
				
			return instance;
	    }
	}
	
	/// <summary>
	/// Every key follows one pattern: if PlayerPrefs has the key, the stored value replaces the
	/// field through its property; otherwise the field's current value is written as the key's
	/// first value. On a fresh install every key is seeded this way with the initializer defaults.
	/// LoadData is public, so it can run again later, and any key missing at that point gets
	/// whatever the field then holds.
	/// </summary>
	public void LoadData()
	{
		#region isFistTimePlaying
		
		// On first launch there is no key, so the default 1 is written. Later launches read back
		// whatever SaveData or ResetData last stored.
		if(PlayerPrefs.HasKey("IsFirstTimePlaying"))
		{
			IsFirstTimePlaying = PlayerPrefs.GetInt("IsFirstTimePlaying");
		}
		else
		{
			PlayerPrefs.SetInt("IsFirstTimePlaying",IsFirstTimePlaying);
		}
		
		#endregion
		
		#region Selected Car
		
		// Assigns the public field directly, because this value has no wrapping property.
		if(PlayerPrefs.HasKey("indexSelectedCar"))
		{
			indexSelectedCar = PlayerPrefs.GetInt("indexSelectedCar");
		}
		else
		{
			PlayerPrefs.SetInt("indexSelectedCar",indexSelectedCar);
		}
		
		#endregion
		
		#region IsSoundEnable
		
		if(PlayerPrefs.HasKey("IsSoundEnabled"))
		{
			IsSoundEnabled = PlayerPrefs.GetInt("IsSoundEnabled");
		}
		else
		{
			PlayerPrefs.SetInt("IsSoundEnabled",IsSoundEnabled);
		}
		
		#endregion
		
		#region Level 1
		
		if(PlayerPrefs.HasKey("Level1GoldStars"))
		{
			Level1GoldStars = PlayerPrefs.GetInt("Level1GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level1GoldStars",Level1GoldStars);
		}
		
		// Times use the float accessors, matching the SetFloat calls for the same keys in SaveData
		// and ResetData.
		if(PlayerPrefs.HasKey("Level1MaxTime"))
		{
			Level1MaxTime = PlayerPrefs.GetFloat("Level1MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level1MaxTime",Level1MaxTime);
		}
		
		#endregion
		
		#region Level 2
		
		if(PlayerPrefs.HasKey("Level2GoldStars"))
		{
			Level2GoldStars = PlayerPrefs.GetInt("Level2GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level2GoldStars",Level2GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level2MaxTime"))
		{
			Level2MaxTime = PlayerPrefs.GetFloat("Level2MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level2MaxTime",Level2MaxTime);
		}
		
		#endregion
		
		#region Level 3
		
		if(PlayerPrefs.HasKey("Level3GoldStars"))
		{
			Level3GoldStars = PlayerPrefs.GetInt("Level3GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level3GoldStars",Level3GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level3MaxTime"))
		{
			Level3MaxTime = PlayerPrefs.GetFloat("Level3MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level3MaxTime",Level3MaxTime);
		}
		
		#endregion
		
		#region Level 4
		
		if(PlayerPrefs.HasKey("Level4GoldStars"))
		{
			Level4GoldStars = PlayerPrefs.GetInt("Level4GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level4GoldStars",Level4GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level4MaxTime"))
		{
			Level4MaxTime = PlayerPrefs.GetFloat("Level4MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level4MaxTime",Level4MaxTime);
		}
		
		#endregion
		
		#region Level 5
		
		if(PlayerPrefs.HasKey("Level5GoldStars"))
		{
			Level5GoldStars = PlayerPrefs.GetInt("Level5GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level5GoldStars",Level5GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level5MaxTime"))
		{
			Level5MaxTime = PlayerPrefs.GetFloat("Level5MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level5MaxTime",Level5MaxTime);
		}
		
		#endregion
		
		#region Level 6
		
		if(PlayerPrefs.HasKey("Level6GoldStars"))
		{
			Level6GoldStars = PlayerPrefs.GetInt("Level6GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level6GoldStars",Level6GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level6MaxTime"))
		{
			Level6MaxTime = PlayerPrefs.GetFloat("Level6MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level6MaxTime",Level6MaxTime);
		}
		
		#endregion
		
		#region Level 7
		
		if(PlayerPrefs.HasKey("Level7GoldStars"))
		{
			Level7GoldStars = PlayerPrefs.GetInt("Level7GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level7GoldStars",Level7GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level7MaxTime"))
		{
			Level7MaxTime = PlayerPrefs.GetFloat("Level7MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level7MaxTime",Level7MaxTime);
		}
		
		#endregion
		
		#region Level 8
		
		if(PlayerPrefs.HasKey("Level8GoldStars"))
		{
			Level8GoldStars = PlayerPrefs.GetInt("Level8GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level8GoldStars",Level8GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level8MaxTime"))
		{
			Level8MaxTime = PlayerPrefs.GetFloat("Level8MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level8MaxTime",Level8MaxTime);
		}
		
		#endregion
		
		#region Level 9
		
		if(PlayerPrefs.HasKey("Level9GoldStars"))
		{
			Level9GoldStars = PlayerPrefs.GetInt("Level9GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level9GoldStars",Level9GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level9MaxTime"))
		{
			Level9MaxTime = PlayerPrefs.GetFloat("Level9MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level9MaxTime",Level9MaxTime);
		}
		
		#endregion
		
		#region Level 10
		
		if(PlayerPrefs.HasKey("Level10GoldStars"))
		{
			Level10GoldStars = PlayerPrefs.GetInt("Level10GoldStars");
		}
		else
		{
			PlayerPrefs.SetInt("Level10GoldStars",Level10GoldStars);
		}
		
		if(PlayerPrefs.HasKey("Level10MaxTime"))
		{
			Level10MaxTime = PlayerPrefs.GetFloat("Level10MaxTime");
		}
		else
		{
			PlayerPrefs.SetFloat("Level10MaxTime",Level10MaxTime);
		}
		
		#endregion
		
		#region premiumCoinsEarned
		
		// The read goes through the PremiumCoinsEarned property while the seed write uses the
		// premiumCoinsEarned field directly. Both name the same value because the property is a
		// plain pass-through.
		if(PlayerPrefs.HasKey("PremiumCoinsEarned"))
		{
			PremiumCoinsEarned = PlayerPrefs.GetInt("PremiumCoinsEarned");
		}
		else
		{
			PlayerPrefs.SetInt("PremiumCoinsEarned",premiumCoinsEarned);
		}
		
		#endregion
		
		#region coinsEarned
		
		// The order in which keys load has no effect because each key is independent; that is why
		// SaveData can list coins before premium coins.
		if(PlayerPrefs.HasKey("CoinsEarned"))
		{
			CoinsEarned = PlayerPrefs.GetInt("CoinsEarned");
		}
		else
		{
			PlayerPrefs.SetInt("CoinsEarned",coinsEarned);
		}
		
		#endregion
		
		#region x2Multiplier
		
		if(PlayerPrefs.HasKey("X2Multiplier"))
		{
			X2Multiplier = PlayerPrefs.GetInt("X2Multiplier");
		}
		else
		{
			PlayerPrefs.SetInt("X2Multiplier",X2Multiplier);
		}
		
		#endregion
		
		#region car00Purchased
		
		// Purchase flags go through setters with no range check, so any stored int is taken as is.
		if(PlayerPrefs.HasKey("Car00Purchased"))
		{
			Car00Purchased = PlayerPrefs.GetInt("Car00Purchased");
		}
		else
		{
			PlayerPrefs.SetInt("Car00Purchased",Car00Purchased);
		}
		
		#endregion
		
		#region car01Purchased
		
		if(PlayerPrefs.HasKey("Car01Purchased"))
		{
			Car01Purchased = PlayerPrefs.GetInt("Car01Purchased");
		}
		else
		{
			PlayerPrefs.SetInt("Car01Purchased",Car01Purchased);
		}
		
		#endregion

		#region car02Purchased
		
		if(PlayerPrefs.HasKey("Car02Purchased"))
		{
			Car02Purchased = PlayerPrefs.GetInt("Car02Purchased");
		}
		else
		{
			PlayerPrefs.SetInt("Car02Purchased",Car02Purchased);
		}
		
		#endregion
		
		#region car03Purchased
		
		if(PlayerPrefs.HasKey("Car03Purchased"))
		{
			Car03Purchased = PlayerPrefs.GetInt("Car03Purchased");
		}
		else
		{
			PlayerPrefs.SetInt("Car03Purchased",Car03Purchased);
		}
		
		#endregion
		
		#region car00Upgrades
		
		// Loads go through the limited setter, so a stored value above 8 is dropped. The field
		// then keeps its initial 0 while the key keeps the stored value until the next SaveData
		// writes 0 over it. Example: a stored 9 loads as 0.
		if(PlayerPrefs.HasKey("Car00Life"))
		{
			Car00Life = PlayerPrefs.GetInt("Car00Life");
		}
		else
		{
			PlayerPrefs.SetInt("Car00Life",Car00Life);
		}
		
		if(PlayerPrefs.HasKey("Car00Fuel"))
		{
			Car00Fuel = PlayerPrefs.GetInt("Car00Fuel");
		}
		else
		{
			PlayerPrefs.SetInt("Car00Fuel",Car00Fuel);
		}
		
		if(PlayerPrefs.HasKey("Car00Control"))
		{
			Car00Control = PlayerPrefs.GetInt("Car00Control");
		}
		else
		{
			PlayerPrefs.SetInt("Car00Control",Car00Control);
		}
		
		if(PlayerPrefs.HasKey("Car00Power"))
		{
			Car00Power = PlayerPrefs.GetInt("Car00Power");
		}
		else
		{
			PlayerPrefs.SetInt("Car00Power",Car00Power);
		}
		
		#endregion
		
		#region car01Upgrades
		
		if(PlayerPrefs.HasKey("Car01Life"))
		{
			Car01Life = PlayerPrefs.GetInt("Car01Life");
		}
		else
		{
			PlayerPrefs.SetInt("Car01Life",Car01Life);
		}
		
		if(PlayerPrefs.HasKey("Car01Fuel"))
		{
			Car01Fuel = PlayerPrefs.GetInt("Car01Fuel");
		}
		else
		{
			PlayerPrefs.SetInt("Car01Fuel",Car01Fuel);
		}
		
		if(PlayerPrefs.HasKey("Car01Control"))
		{
			Car01Control = PlayerPrefs.GetInt("Car01Control");
		}
		else
		{
			PlayerPrefs.SetInt("Car01Control",Car01Control);
		}
		
		if(PlayerPrefs.HasKey("Car01Power"))
		{
			Car01Power = PlayerPrefs.GetInt("Car01Power");
		}
		else
		{
			PlayerPrefs.SetInt("Car01Power",Car01Power);
		}
		
		#endregion
		
		#region car02Upgrades
		
		if(PlayerPrefs.HasKey("Car02Life"))
		{
			Car02Life = PlayerPrefs.GetInt("Car02Life");
		}
		else
		{
			PlayerPrefs.SetInt("Car02Life",Car02Life);
		}
		
		if(PlayerPrefs.HasKey("Car02Fuel"))
		{
			Car02Fuel = PlayerPrefs.GetInt("Car02Fuel");
		}
		else
		{
			PlayerPrefs.SetInt("Car02Fuel",Car02Fuel);
		}
		
		if(PlayerPrefs.HasKey("Car02Control"))
		{
			Car02Control = PlayerPrefs.GetInt("Car02Control");
		}
		else
		{
			PlayerPrefs.SetInt("Car02Control", Car02Control);
		}
		
		if(PlayerPrefs.HasKey("Car02Power"))
		{
			Car02Power = PlayerPrefs.GetInt("Car02Power");
		}
		else
		{
			PlayerPrefs.SetInt("Car02Power", Car02Power);
		}
		
		#endregion
		
		#region car03Upgrades
		
		if(PlayerPrefs.HasKey("Car03Life"))
		{
			Car03Life = PlayerPrefs.GetInt("Car03Life");
		}
		else
		{
			PlayerPrefs.SetInt("Car03Life",Car03Life);
		}
		
		if(PlayerPrefs.HasKey("Car03Fuel"))
		{
			Car03Fuel = PlayerPrefs.GetInt("Car03Fuel");
		}
		else
		{
			PlayerPrefs.SetInt("Car03Fuel",Car03Fuel);
		}
		
		if(PlayerPrefs.HasKey("Car03Control"))
		{
			Car03Control = PlayerPrefs.GetInt("Car03Control");
		}
		else
		{
			PlayerPrefs.SetInt("Car03Control",Car03Control);
		}
		
		if(PlayerPrefs.HasKey("Car03Power"))
		{
			Car03Power = PlayerPrefs.GetInt("Car03Power");
		}
		else
		{
			PlayerPrefs.SetInt("Car03Power",Car03Power);
		}
		
		#endregion
		
		#region playerHasPlayed
		
		// Converted with > 0, so a stored 0 or a negative number loads as false. The seed write
		// maps the bool back to 1 or 0.
		if(PlayerPrefs.HasKey("PlayerHasPlayed"))
		{
			PlayerHasPlayed = PlayerPrefs.GetInt("PlayerHasPlayed") > 0;
		}
		else
		{
			PlayerPrefs.SetInt("PlayerHasPlayed",PlayerHasPlayed ? 1 : 0);
		}
		
		#endregion
		
		#region gameCenterAuth
		
		if(PlayerPrefs.HasKey("GameCenterAuth"))
		{
			GameCenterAuth = PlayerPrefs.GetInt("GameCenterAuth") > 0;
		}
		else
		{
			PlayerPrefs.SetInt("GameCenterAuth",GameCenterAuth ? 1 : 0);
		}
		
		#endregion
		
		#region playerConnectionAttemps
		
		// The key keeps the spelling "PlayerConnectionAttemps". SaveData and ResetData use the
		// identical string; any other spelling would read and write a separate key.
		if(PlayerPrefs.HasKey("PlayerConnectionAttemps"))
		{
			PlayerConnectionAttemps = PlayerPrefs.GetInt("PlayerConnectionAttemps");
		}
		else
		{
			PlayerPrefs.SetInt("PlayerConnectionAttemps",PlayerConnectionAttemps);
		}
		
		#endregion
		
		#region specialAchievements
		
		// Each of these flags is stored as 1 or 0 and loaded with the same > 0 rule.
		if(PlayerPrefs.HasKey("OutOfFuel"))
		{
			OutOfFuel = PlayerPrefs.GetInt("OutOfFuel") > 0;
		}
		else
		{
			PlayerPrefs.SetInt("OutOfFuel",OutOfFuel ? 1 : 0);
		}
		
		if(PlayerPrefs.HasKey("Survivor"))
		{
			Survivor = PlayerPrefs.GetInt("Survivor") > 0;
		}
		else
		{
			PlayerPrefs.SetInt("Survivor",Survivor ? 1 : 0);
		}
		
		if(PlayerPrefs.HasKey("StarsCollector"))
		{
			StarsCollector = PlayerPrefs.GetInt("StarsCollector") > 0;
		}
		else
		{
			PlayerPrefs.SetInt("StarsCollector",StarsCollector ? 1 : 0);
		}
		
		if(PlayerPrefs.HasKey("CoinsCollector"))
		{
			CoinsCollector = PlayerPrefs.GetInt("CoinsCollector") > 0;
		}
		else
		{
			PlayerPrefs.SetInt("CoinsCollector",CoinsCollector ? 1 : 0);
		}
		
		if(PlayerPrefs.HasKey("NutsCollector"))
		{
			NutsCollector = PlayerPrefs.GetInt("NutsCollector") > 0;
		}
		else
		{
			PlayerPrefs.SetInt("NutsCollector",NutsCollector ? 1 : 0);
		}
		
		#endregion
		
		// A single flush after all keys covers both the values that were read and the keys that
		// were newly seeded.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Writes every persisted field under the same keys LoadData reads, then flushes once. This is
	/// the only path from in-memory changes to PlayerPrefs, because the property setters do not
	/// store anything themselves. Session-only fields, indexSelectedLevel and the component
	/// references are not written.
	/// </summary>
	public void SaveData()
	{
		PlayerPrefs.SetInt("IsFirstTimePlaying",IsFirstTimePlaying);
		
		PlayerPrefs.SetInt("indexSelectedCar",indexSelectedCar);
		
		PlayerPrefs.SetInt("IsSoundEnabled",IsSoundEnabled);
		
		PlayerPrefs.SetInt("Level1GoldStars",Level1GoldStars);

		PlayerPrefs.SetFloat("Level1MaxTime",Level1MaxTime);
		
		PlayerPrefs.SetInt("Level2GoldStars",Level2GoldStars);

		PlayerPrefs.SetFloat("Level2MaxTime",Level2MaxTime);
		
		PlayerPrefs.SetInt("Level3GoldStars",Level3GoldStars);

		PlayerPrefs.SetFloat("Level3MaxTime",Level3MaxTime);
		
		PlayerPrefs.SetInt("Level4GoldStars",Level4GoldStars);

		PlayerPrefs.SetFloat("Level4MaxTime",Level4MaxTime);
		
		PlayerPrefs.SetInt("Level5GoldStars",Level5GoldStars);

		PlayerPrefs.SetFloat("Level5MaxTime",Level5MaxTime);

		PlayerPrefs.SetInt("Level6GoldStars",Level6GoldStars);

		PlayerPrefs.SetFloat("Level6MaxTime",Level6MaxTime);
		
		PlayerPrefs.SetInt("Level7GoldStars",Level7GoldStars);

		PlayerPrefs.SetFloat("Level7MaxTime",Level7MaxTime);

		PlayerPrefs.SetInt("Level8GoldStars",Level8GoldStars);

		PlayerPrefs.SetFloat("Level8MaxTime",Level8MaxTime);
		
		PlayerPrefs.SetInt("Level9GoldStars",Level9GoldStars);

		PlayerPrefs.SetFloat("Level9MaxTime",Level9MaxTime);
		
		PlayerPrefs.SetInt("Level10GoldStars",Level10GoldStars);

		PlayerPrefs.SetFloat("Level10MaxTime",Level10MaxTime);
		
		// Coins are written here before premium coins; only the key names matter, not the order of
		// the calls.
		PlayerPrefs.SetInt("CoinsEarned",CoinsEarned);
		
		PlayerPrefs.SetInt("PremiumCoinsEarned",PremiumCoinsEarned);
		
		PlayerPrefs.SetInt("X2Multiplier",X2Multiplier);
		
		PlayerPrefs.SetInt("Car00Purchased",Car00Purchased);
		
		PlayerPrefs.SetInt("Car01Purchased",Car01Purchased);
		
		PlayerPrefs.SetInt("Car02Purchased",Car02Purchased);
		
		PlayerPrefs.SetInt("Car03Purchased",Car03Purchased);
		
		PlayerPrefs.SetInt("Car00Life",Car00Life);
		
		PlayerPrefs.SetInt("Car00Fuel",Car00Fuel);
		
		PlayerPrefs.SetInt("Car00Control",Car00Control);
		
		PlayerPrefs.SetInt("Car00Power",Car00Power);
		
		PlayerPrefs.SetInt("Car01Life",Car01Life);
		
		PlayerPrefs.SetInt("Car01Fuel",Car01Fuel);
		
		PlayerPrefs.SetInt("Car01Control",Car01Control);
		
		PlayerPrefs.SetInt("Car01Power",Car01Power);
		
		PlayerPrefs.SetInt("Car02Life",Car02Life);
		
		PlayerPrefs.SetInt("Car02Fuel",Car02Fuel);
		
		PlayerPrefs.SetInt("Car02Control",Car02Control);
		
		PlayerPrefs.SetInt("Car02Power",Car02Power);
		
		PlayerPrefs.SetInt("Car03Life",Car03Life);
		
		PlayerPrefs.SetInt("Car03Fuel",Car03Fuel);
		
		PlayerPrefs.SetInt("Car03Control",Car03Control);
		
		PlayerPrefs.SetInt("Car03Power",Car03Power);
		
		// Bool properties are stored as 1 or 0, which matches the > 0 test in LoadData.
		PlayerPrefs.SetInt("PlayerHasPlayed",PlayerHasPlayed ? 1 : 0);
		
		PlayerPrefs.SetInt("GameCenterAuth",GameCenterAuth ? 1 : 0);
		
		PlayerPrefs.SetInt("PlayerConnectionAttemps",PlayerConnectionAttemps);
		
		PlayerPrefs.SetInt("OutOfFuel",OutOfFuel ? 1 : 0);
		
		PlayerPrefs.SetInt("Survivor",Survivor ? 1 : 0);
		
		PlayerPrefs.SetInt("StarsCollector",StarsCollector ? 1 : 0);
		
		PlayerPrefs.SetInt("CoinsCollector",CoinsCollector ? 1 : 0);
		
		PlayerPrefs.SetInt("NutsCollector",NutsCollector ? 1 : 0);
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Overwrites each persisted key with the same defaults the field initializers use, then
	/// flushes. Only PlayerPrefs changes: the fields keep their current values until LoadData runs
	/// again, and a SaveData before that writes those values back over the reset.
	/// </summary>
	public void ResetData()
	{
		// Resets to 1, the same value as the isFirstTimePlaying initializer.
		PlayerPrefs.SetInt("IsFirstTimePlaying",1);
		
		PlayerPrefs.SetInt("indexSelectedCar",0);
		
		PlayerPrefs.SetInt("IsSoundEnabled",1);
		
		PlayerPrefs.SetInt("Level1GoldStars",0);

		PlayerPrefs.SetFloat("Level1MaxTime",0);
		
		PlayerPrefs.SetInt("Level2GoldStars",0);

		PlayerPrefs.SetFloat("Level2MaxTime",0);
		
		PlayerPrefs.SetInt("Level3GoldStars",0);

		PlayerPrefs.SetFloat("Level3MaxTime",0);
		
		PlayerPrefs.SetInt("Level4GoldStars",0);

		PlayerPrefs.SetFloat("Level4MaxTime",0);
		
		PlayerPrefs.SetInt("Level5GoldStars",0);

		PlayerPrefs.SetFloat("Level5MaxTime",0);

		PlayerPrefs.SetInt("Level6GoldStars",0);

		PlayerPrefs.SetFloat("Level6MaxTime",0);
		
		PlayerPrefs.SetInt("Level7GoldStars",0);

		PlayerPrefs.SetFloat("Level7MaxTime",0);

		PlayerPrefs.SetInt("Level8GoldStars",0);

		PlayerPrefs.SetFloat("Level8MaxTime",0);
		
		PlayerPrefs.SetInt("Level9GoldStars",0);

		PlayerPrefs.SetFloat("Level9MaxTime",0);
		
		PlayerPrefs.SetInt("Level10GoldStars",0);

		PlayerPrefs.SetFloat("Level10MaxTime",0);
		
		PlayerPrefs.SetInt("CoinsEarned",0);
		
		PlayerPrefs.SetInt("PremiumCoinsEarned",0);
		
		PlayerPrefs.SetInt("X2Multiplier",1);
		
		// Car 00 is reset to purchased (1), matching its initializer, while the other cars go back
		// to 0.
		PlayerPrefs.SetInt("Car00Purchased",1);
		
		PlayerPrefs.SetInt("Car01Purchased",0);
		
		PlayerPrefs.SetInt("Car02Purchased",0);
		
		PlayerPrefs.SetInt("Car03Purchased",0);
		
		PlayerPrefs.SetInt("Car00Life",0);
		
		PlayerPrefs.SetInt("Car00Fuel",0);
		
		PlayerPrefs.SetInt("Car00Control",0);
		
		PlayerPrefs.SetInt("Car00Power",0);
		
		PlayerPrefs.SetInt("Car01Life",0);
		
		PlayerPrefs.SetInt("Car01Fuel",0);
		
		PlayerPrefs.SetInt("Car01Control",0);
		
		PlayerPrefs.SetInt("Car01Power",0);
		
		PlayerPrefs.SetInt("Car02Life",0);
		
		PlayerPrefs.SetInt("Car02Fuel",0);
		
		PlayerPrefs.SetInt("Car02Control",0);
		
		PlayerPrefs.SetInt("Car02Power",0);
		
		PlayerPrefs.SetInt("Car03Life",0);
		
		PlayerPrefs.SetInt("Car03Fuel",0);
		
		PlayerPrefs.SetInt("Car03Control",0);
		
		PlayerPrefs.SetInt("Car03Power",0);
		
		PlayerPrefs.SetInt("PlayerHasPlayed",0);
		
		PlayerPrefs.SetInt("GameCenterAuth",0);
		
		PlayerPrefs.SetInt("PlayerConnectionAttemps",0);
		
		PlayerPrefs.SetInt("OutOfFuel",0);
		
		PlayerPrefs.SetInt("Survivor",0);
		
		PlayerPrefs.SetInt("StarsCollector",0);
		
		PlayerPrefs.SetInt("CoinsCollector",0);
		
		PlayerPrefs.SetInt("NutsCollector",0);
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Refreshes a UI panel object in two steps: first the pixel-perfect widget pass on the whole
	/// object, then a broadcast of "Update", which happens only if the object has a UIPanel
	/// component.
	/// </summary>
	public void RefreshPanelNGUI(GameObject _panel) {
		
		// Runs for every object passed in, including objects that have no UIPanel component.
		retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(_panel);
		
		// GetComponent returns null when the object has no UIPanel, and a null result skips the
		// broadcast.
		UIPanel _uiPanel = _panel.GetComponent<UIPanel>();
		
		if(_uiPanel != null) {
			
			// BroadcastMessage calls any method named Update on the MonoBehaviours of this
			// GameObject and its children. It does so immediately, instead of waiting for Unity's
			// next frame.
			_uiPanel.BroadcastMessage("Update");
		}
	}
	#endregion

	#region Getters Setters

	/// <summary>
	/// Exposed as an int rather than a bool, so callers compare it with 1 or 0 directly.
	/// </summary>
	public int IsFirstTimePlaying
	{
		get
		{
			return isFirstTimePlaying;
		}
		
		set
		{
			isFirstTimePlaying = value;
		}
	}
	
	public int IsSoundEnabled
	{
		get
		{
			return isSoundEnabled;
		}
		
		set
		{
			isSoundEnabled = value;
		}
	}
	
	public int Level1GoldStars
	{
		get
		{
			return level1GoldStars;
		}
		
		set
		{
			level1GoldStars = value;
		}
	}
	
	public float Level1MaxTime
	{
		get
		{
			return level1MaxTime;
		}
		
		set
		{
			level1MaxTime = value;
		}
	}
	
	public int Level2GoldStars
	{
		get
		{
			return level2GoldStars;
		}
		
		set
		{
			level2GoldStars = value;
		}
	}
	
	public float Level2MaxTime
	{
		get
		{
			return level2MaxTime;
		}
		
		set
		{
			level2MaxTime = value;
		}
	}
	
	public int Level3GoldStars
	{
		get
		{
			return level3GoldStars;
		}
		
		set
		{
			level3GoldStars = value;
		}
	}
	
	public float Level3MaxTime
	{
		get
		{
			return level3MaxTime;
		}
		
		set
		{
			level3MaxTime = value;
		}
	}
	
	public int Level4GoldStars
	{
		get
		{
			return level4GoldStars;
		}
		
		set
		{
			level4GoldStars = value;
		}
	}
	
	public float Level4MaxTime
	{
		get
		{
			return level4MaxTime;
		}
		
		set
		{
			level4MaxTime = value;
		}
	}
	
	public int Level5GoldStars
	{
		get
		{
			return level5GoldStars;
		}
		
		set
		{
			level5GoldStars = value;
		}
	}
	
	public float Level5MaxTime
	{
		get
		{
			return level5MaxTime;
		}
		
		set
		{
			level5MaxTime = value;
		}
	}
	
	public int Level6GoldStars
	{
		get
		{
			return level6GoldStars;
		}
		
		set
		{
			level6GoldStars = value;
		}
	}
	
	public float Level6MaxTime
	{
		get
		{
			return level6MaxTime;
		}
		
		set
		{
			level6MaxTime = value;
		}
	}
	
	public int Level7GoldStars
	{
		get
		{
			return level7GoldStars;
		}
		
		set
		{
			level7GoldStars = value;
		}
	}
	
	public float Level7MaxTime
	{
		get
		{
			return level7MaxTime;
		}
		
		set
		{
			level7MaxTime = value;
		}
	}
	
	public int Level8GoldStars
	{
		get
		{
			return level8GoldStars;
		}
		
		set
		{
			level8GoldStars = value;
		}
	}
	
	public float Level8MaxTime
	{
		get
		{
			return level8MaxTime;
		}
		
		set
		{
			level8MaxTime = value;
		}
	}
	
	public int Level9GoldStars
	{
		get
		{
			return level9GoldStars;
		}
		
		set
		{
			level9GoldStars = value;
		}
	}
	
	public float Level9MaxTime
	{
		get
		{
			return level9MaxTime;
		}
		
		set
		{
			level9MaxTime = value;
		}
	}
	
	public int Level10GoldStars
	{
		get
		{
			return level10GoldStars;
		}
		
		set
		{
			level10GoldStars = value;
		}
	}
	
	public float Level10MaxTime
	{
		get
		{
			return level10MaxTime;
		}
		
		set
		{
			level10MaxTime = value;
		}
	}
	
	public int CoinsEarned
	{
		get
		{
			return coinsEarned;
		}
		
		set
		{
			coinsEarned = value;
		}
	}
	
	public int PremiumCoinsEarned
	{
		get
		{
			return premiumCoinsEarned;
		}
		
		set
		{
			premiumCoinsEarned = value;
		}
	}
	
	/// <summary>
	/// A plain pass-through with no range check, so any int is stored.
	/// </summary>
	public int X2Multiplier
	{
		get
		{
			return x2Multiplier;
		}
		
		set
		{
			x2Multiplier = value;
		}
	}
	
	/// <summary>
	/// No range check, unlike the upgrade setters; any int is stored.
	/// </summary>
	public int Car00Purchased
	{
		get
		{
			return car00Purchased;
		}
		
		set
		{
			car00Purchased = value;
		}
	}
	
	public int Car01Purchased
	{
		get
		{
			return car01Purchased;
		}
		
		set
		{
			car01Purchased = value;
		}
	}
	
	public int Car02Purchased
	{
		get
		{
			return car02Purchased;
		}
		
		set
		{
			car02Purchased = value;
		}
	}

	public int Car03Purchased
	{
		get
		{
			return car03Purchased;
		}
		
		set
		{
			car03Purchased = value;
		}
	}
	
	/// <summary>
	/// Values up to 8 are stored, and anything larger is ignored while the previous level stays.
	/// There is no lower bound. Example: at 7, setting 8 stores 8, and then setting 9 leaves it at
	/// 8. Every car upgrade setter below applies the same limit.
	/// </summary>
	public int Car00Life
	{
		get
		{
			return car00Life;
		}
		
		set
		{
			if(value <= 8)
			{
				car00Life = value;
			}
		}
	}
	
	public int Car00Fuel
	{
		get
		{
			return car00Fuel;
		}
		
		set
		{
			if(value <= 8)
			{
				car00Fuel = value;
			}
		}
	}
	
	public int Car00Control
	{
		get
		{
			return car00Control;
		}
		
		set
		{
			if(value <= 8)
			{
				car00Control = value;
			}
		}
	}
	
	public int Car00Power
	{
		get
		{
			return car00Power;
		}
		
		set
		{
			if(value <= 8)
			{
				car00Power = value;
			}
		}
	}
	
	public int Car01Life
	{
		get
		{
			return car01Life;
		}
		
		set
		{
			if(value <= 8)
			{
				car01Life = value;
			}
		}
	}
	
	public int Car01Fuel
	{
		get
		{
			return car01Fuel;
		}
		
		set
		{
			if(value <= 8)
			{
				car01Fuel = value;
			}
		}
	}
	
	public int Car01Control
	{
		get
		{
			return car01Control;
		}
		
		set
		{
			if(value <= 8)
			{
				car01Control = value;
			}
		}
	}
	
	public int Car01Power
	{
		get
		{
			return car01Power;
		}
		
		set
		{
			if(value <= 8)
			{
				car01Power = value;
			}
		}
	}
	
	public int Car02Life
	{
		get
		{
			return car02Life;
		}
		
		set
		{
			if(value <= 8)
			{
				car02Life = value;
			}
		}
	}
	
	public int Car02Fuel
	{
		get
		{
			return car02Fuel;
		}
		
		set
		{
			if(value <= 8)
			{
				car02Fuel = value;
			}
		}
	}
	
	public int Car02Control
	{
		get
		{
			return car02Control;
		}
		
		set
		{
			if(value <= 8)
			{
				car02Control = value;
			}
		}
	}
	
	public int Car02Power
	{
		get
		{
			return car02Power;
		}
		
		set
		{
			if(value <= 8)
			{
				car02Power = value;
			}
		}
	}
	
	public int Car03Life
	{
		get
		{
			return car03Life;
		}
		
		set
		{
			if(value <= 8)
			{
				car03Life = value;
			}
		}
	}
	
	public int Car03Fuel
	{
		get
		{
			return car03Fuel;
		}
		
		set
		{
			if(value <= 8)
			{
				car03Fuel = value;
			}
		}
	}
	
	public int Car03Control
	{
		get
		{
			return car03Control;
		}
		
		set
		{
			if(value <= 8)
			{
				car03Control = value;
			}
		}
	}
	
	public int Car03Power
	{
		get
		{
			return car03Power;
		}
		
		set
		{
			if(value <= 8)
			{
				car03Power = value;
			}
		}
	}
	
	/// <summary>
	/// A bool view over the int field: it reads true for any value above 0 and writes 1 or 0.
	/// </summary>
	public bool PlayerHasPlayed
	{
		get
		{
			return playerHasPlayed > 0;
		}
		
		set
		{
			playerHasPlayed = value ? 1 : 0;
		}
	}

	/// <summary>
	/// Session-only flag, so its value is lost on restart.
	/// </summary>
	public bool EveryPlayReady
	{
		get
		{
			return everyPlayReady;
		}
		
		set
		{
			everyPlayReady = value;
		}
	}

	public bool EveryPlayRecordingFinished
	{
		get
		{
			return everyPlayRecordingFinished;
		}
		
		set
		{
			everyPlayRecordingFinished = value;
		}
	}

	/// <summary>
	/// Backed by a real bool field, which LoadData and SaveData convert to and from 1 or 0.
	/// </summary>
	public bool GameCenterAuth
	{
		get
		{
			return gameCenterAuth;
		}
		
		set
		{
			gameCenterAuth = value;
		}
	}
	
	/// <summary>
	/// Session-only flag; it starts false on every launch.
	/// </summary>
	public bool PlayerBuying
	{
		get
		{
			return playerBuying;
		}
		
		set
		{
			playerBuying = value;
		}
	}
	
	public bool ShowingAd
	{
		get
		{
			return showingAd;
		}
		
		set
		{
			showingAd = value;
		}
	}
	
	/// <summary>
	/// The property name differs from its backing field connectionAttemps, and the property name is
	/// the one used as the PlayerPrefs key.
	/// </summary>
	public int PlayerConnectionAttemps
	{
		get
		{
			return connectionAttemps;
		}
		
		set
		{
			connectionAttemps = value;
		}
	}
	
	/// <summary>
	/// Uses the same int-backed pattern as PlayerHasPlayed, as do the four flags after it.
	/// </summary>
	public bool OutOfFuel
	{
		get
		{
			return outOfFuel > 0;
		}
		
		set
		{
			outOfFuel = value ? 1 : 0;
		}
	}
	
	public bool Survivor
	{
		get
		{
			return survivor > 0;
		}
		
		set
		{
			survivor = value ? 1 : 0;
		}
	}
	
	public bool StarsCollector
	{
		get
		{
			return starsCollector > 0;
		}
		
		set
		{
			starsCollector = value ? 1 : 0;
		}
	}
	
	public bool CoinsCollector
	{
		get
		{
			return coinsCollector > 0;
		}
		
		set
		{
			coinsCollector = value ? 1 : 0;
		}
	}
	
	public bool NutsCollector
	{
		get
		{
			return nutsCollector > 0;
		}
		
		set
		{
			nutsCollector = value ? 1 : 0;
		}
	}
	
	public bool ShowingMoreGames
	{
		get
		{
			return showingMoreGames;
		}
		
		set
		{
			showingMoreGames = value;
		}
	}
	
	/// <summary>
	/// A singular property name over the plural field shouldShowLeaderboards. It is not persisted.
	/// </summary>
	public bool ShouldShowLeaderboard
	{
		get
		{
			return shouldShowLeaderboards;
		}
		
		set
		{
			shouldShowLeaderboards = value;
		}
	}
	
	/// <summary>
	/// Not persisted, so it goes back to the empty string on every launch.
	/// </summary>
	public string PackageToBuy
	{
		get
		{
			return packageToBuy;
		}
		
		set
		{
			packageToBuy = value;
		}
	}
	
	/// <summary>
	/// Not persisted; it starts at 0 on each launch.
	/// </summary>
	public int Badge
	{
		get
		{
			return badge;
		}
		
		set
		{
			badge = value;
		}
	}
	
	/// <summary>
	/// Not persisted, so this count covers only the current run of the process.
	/// </summary>
	public int GamesPlayed
	{
		get
		{
			return gamesPlayed;
		}
		
		set
		{
			gamesPlayed = value;
		}
	}

	#endregion
}
