/*
 * Runs one level's lifecycle: it spawns the selected car at the start or at a checkpoint's restart
 * position, moves through the countDown, starting, playing, winGame and loseGame states, and
 * tracks time, remaining distance and collected items. Awake registers this instance on
 * SingletonManager, so it must run before other scripts read levelController. The countdown waits
 * for the screen fader, plays particles and a sound, then switches to starting after the particle
 * duration. A win or a loss raises an event, changes the car state, saves records and achievements
 * through SingletonManager, and schedules menus with Invoke. Fuel loss is hooked up three seconds
 * after Start.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {

	/// <summary>
	/// The total of best gold stars across all ten levels that unlocks the StarsCollector
	/// achievement.
	/// </summary>
	const int starsToUnlockAchievement = 6;

	public enum LevelState{
		starting,
		playing,
		loseGame,
		winGame,
		countDown
	}
	public LevelState currentLevelState;

	/// <summary>
	/// SwitchState invokes both events without a null check, so each needs a subscriber before the
	/// level is won or lost.
	/// </summary>
	public delegate void OnFinishGame();
	public event OnFinishGame onLoseGame;
	public event OnFinishGame onWinGame;

	/// <summary>
	/// Car prefabs, indexed by SingletonManager.Instance.indexSelectedCar.
	/// </summary>
	public Transform[] cars;
	Object currentCar;
	public Transform startTransform;
	Transform goalTransform;
	/// <summary>
	/// Goal x minus start x, rounded; it caps currentCarDistance.
	/// </summary>
	float levelDistance;
	float currentCarDistance;

	/// <summary>
	/// startingTime follows the clock while in starting, so playingTime counts from the moment that
	/// state ends.
	/// </summary>
	float startingTime;
	float playingTime;
	int coins = 0;
	int premiumCoins = 0;
	int goldStar = 0;

	public int levelNumber;
	/// <summary>
	/// Delays in seconds; the lose delay is used for both the continue menu and the score menu.
	/// </summary>
	public int timeToShowScoreIfWin;
	public int timeToShowScoreIfLose;

	public AudioClip goSound;
	public ParticleSystem countDownPSystem;

	public Transform checkPointControllerTR;
	/// <summary>
	/// True when no checkpoint controller existed at Awake, meaning the run begins at
	/// startTransform rather than at a checkpoint.
	/// </summary>
	bool isNormalStart;

	public GameObject NutsRoot;
	/// <summary>
	/// The child count of NutsRoot, compared with PremiumCoins for the NutsCollector achievement.
	/// </summary>
	int nutsRootChilds;

	void Awake ()
	{
		SingletonManager.Instance.levelController = this;

		// An existing checkpoint controller means the run resumes at its restart position; with
		// none, a new controller is instantiated and the car spawns at startTransform.
		if (SingletonManager.Instance.checkPointController == null) {
			isNormalStart = true;

			Instantiate (checkPointControllerTR, Vector3.zero, Quaternion.identity);
			currentCar = Instantiate (cars [SingletonManager.Instance.indexSelectedCar].gameObject, startTransform.position, cars [SingletonManager.Instance.indexSelectedCar].rotation);
		} else {
			isNormalStart = false;
			currentCar = Instantiate (cars [SingletonManager.Instance.indexSelectedCar].gameObject, SingletonManager.Instance.checkPointController.ReStartPosition, cars [SingletonManager.Instance.indexSelectedCar].rotation);
			SingletonManager.Instance.checkPointController.StartFromCheckPoint ();
		}

		currentCar.name = "car";
	}
	
	void Start ()
	{
		// This requires a scene object named "Goal".
		goalTransform = GameObject.Find ("Goal").GetComponent<Transform> ();
		// For example, a goal at x 250.4 and a start at x 10 give 240.
		levelDistance = Mathf.RoundToInt (goalTransform.position.x - startTransform.position.x);
		SwitchState (LevelState.countDown);

		// The fuel handler is attached only after three seconds, so onLoseByFuel raised earlier
		// does not end the level.
		Invoke ("RegisterToOnLoseByFuelGame", 3);

		// ContadoresModify
		SingletonManager.Instance.GamesPlayed = SingletonManager.Instance.GamesPlayed + 1;
		nutsRootChilds = NutsRoot.transform.childCount;
		// The has-played flag is set and saved only once.
		if (!SingletonManager.Instance.PlayerHasPlayed) {
			SingletonManager.Instance.PlayerHasPlayed = true;
			SingletonManager.Instance.SaveData ();
		}
	}
	
	void Update ()
	{
		// During the countdown playingTime holds the checkpoint controller's stored time, so a
		// resumed run begins from its saved value.
		if (currentLevelState == LevelState.countDown) {
			playingTime = SingletonManager.Instance.checkPointController.CurrentTime;
			SetCurrentDistance ();
		}

		if (currentLevelState == LevelState.starting) {
			startingTime = Time.timeSinceLevelLoad;
			SetCurrentDistance ();
		}
		else if (currentLevelState == LevelState.playing) {
			if (isNormalStart) {
				playingTime = Time.timeSinceLevelLoad - startingTime;
			}
			else {
				// On a checkpoint restart the saved time is added; for example, 40 s saved, play
				// began at 5 s and now is 12 s gives 47 s.
				playingTime = Time.timeSinceLevelLoad - startingTime + SingletonManager.Instance.checkPointController.CurrentTime;
			}
			SetCurrentDistance ();
		}
		else if (currentLevelState == LevelState.winGame) {
			// After a win or a loss, braking is requested every frame.
			SingletonManager.Instance.carController.SwitchCarState (CarController.currentCarState.braking);
		}
		else if (currentLevelState == LevelState.loseGame) {
			SingletonManager.Instance.carController.SwitchCarState (CarController.currentCarState.braking);
		}
	}

	/// <summary>
	/// Each case sets currentLevelState; loseGame and winGame also fire events, change the car
	/// state and schedule menus, so switching to them twice repeats those effects.
	/// </summary>
	public void SwitchState(LevelState newState){
		switch (newState) {
			case LevelState.countDown:
				currentLevelState = LevelState.countDown;
				// The countdown needs the fader: PlayCountDown runs when its fade-in finishes, and
				// InitLevel moves to starting after the countdown particle system's duration;
				// without a fader the level goes straight to starting.
				ScreenFadeInOut findScript = FindObjectOfType<ScreenFadeInOut>();
				if (findScript) {
					findScript.finishFadeIn += PlayCountDown;
					Invoke ("InitLevel", countDownPSystem.duration);
				}
				else {
					Debug.LogWarning ("No se encuentra el fader!!");
					SwitchState (LevelState.starting);
				}
				break;
			
			case LevelState.starting:
				currentLevelState = LevelState.starting;
				break;
			
			case LevelState.playing:
				currentLevelState = LevelState.playing;
				break;
			
			case LevelState.loseGame:
				onLoseGame ();
				SingletonManager.Instance.carController.SwitchCarState (CarController.currentCarState.broken);			
				currentLevelState = LevelState.loseGame;
				// With a checkpoint reached, the elapsed time is stored on the checkpoint
				// controller and the continue menu is offered after a delay; otherwise the loss is
				// finalized now.
				if (SingletonManager.Instance.checkPointController.isCPReached) {
					SingletonManager.Instance.checkPointController.CurrentTime = playingTime;
					Invoke ("ShowContinueGameMenu", timeToShowScoreIfLose);
				}
				else {
					EndLoseLevel ();
				}
				break;
			
			case LevelState.winGame:
				onWinGame ();
				DestroyCheckPointController ();
				SingletonManager.Instance.carController.SwitchCarState (CarController.currentCarState.idle);			
				currentLevelState = LevelState.winGame;
				Invoke ("ShowScoreMenu", timeToShowScoreIfWin);

				// A win saves with hasWon true, which also updates the best time, the stars and
				// the win achievements.
				SaveData (true);
				break;
		}
	}

	void LoseByfuel (){
		
		// The out-of-fuel achievement is unlocked and saved only the first time fuel ever runs
		// out; the switch to loseGame happens every time.
		if (!SingletonManager.Instance.OutOfFuel){
			if (SingletonManager.Instance.GameCenterAuth) {
				AlleTro.Bridge.UnlockAchievement (AppEventHandler.Achievements [0]);
			}
			
			SingletonManager.Instance.OutOfFuel = true;	
			// guardar el progreso
			SingletonManager.Instance.SaveData ();
		}
		SwitchState(LevelState.loseGame);
	}
	
	void SetCurrentDistance(){
		// The distance left to the goal in whole units, clamped to 0..levelDistance and then
		// raised by one; for example, goal x 250 and car x 247.6 give 2, stored as 3.
		currentCarDistance = Mathf.Clamp (Mathf.RoundToInt (goalTransform.position.x - SingletonManager.Instance.carController.transform.position.x), 0f, levelDistance);
		currentCarDistance++; // solo por cuestiones de comop se calcula ya que en el 0 siempre arranca en otro valor
	}

	void ShowContinueGameMenu() {
		SingletonManager.Instance.guiController.EnableContinueGameMenu ();
	}

	void ShowScoreMenu() {
		SingletonManager.Instance.guiController.EnableScoreMenu_Button ();


		// On mobile an interstitial appears only when GamesPlayed has reached
		// AppEventHandler.GamesBetweenAds and IsADSeen is false; showing one resets GamesPlayed
		// and AppEventHandler.totalTime.
		if (AppEventHandler.isiOSorAndroid) {
			if (SingletonManager.Instance.GamesPlayed >= AppEventHandler.GamesBetweenAds) {
				if (!SingletonManager.Instance.checkPointController.IsADSeen) {
					AlleTro.Bridge.showHZInterstitialAd ("score-menu");
					AppEventHandler.totalTime = 0f;
					SingletonManager.Instance.GamesPlayed = 0;
				}
			}
		}

	}

	/// <summary>
	/// Adds this run's coins and premium coins to the saved totals, unlocks the coin and nut
	/// achievements, and on a win updates the level's best time, its stars and the win achievements
	/// before persisting everything.
	/// </summary>
	void SaveData (bool hasWon){

		// Guarda la cantidad de veces que se jugo
		if (SingletonManager.Instance.IsFirstTimePlaying == 1) {
			SingletonManager.Instance.IsFirstTimePlaying = 0;
		}

		// Suma los coins y puntos obtenidos en la partida a los contadores del singleton manager
		SingletonManager.Instance.CoinsEarned = SingletonManager.Instance.CoinsEarned + Coins ;
		SingletonManager.Instance.PremiumCoinsEarned = SingletonManager.Instance.PremiumCoinsEarned + PremiumCoins;

		// Unlock CoinsCollector
		if (!SingletonManager.Instance.CoinsCollector && Coins > 100) {
			if (SingletonManager.Instance.GameCenterAuth) {
				AlleTro.Bridge.UnlockAchievement (AppEventHandler.Achievements [3]);
			}
			
			SingletonManager.Instance.CoinsCollector = true;
		}
		
		// Unlock NutsCollector
		if (!SingletonManager.Instance.NutsCollector && PremiumCoins == nutsRootChilds) {
			if (SingletonManager.Instance.GameCenterAuth) {
				AlleTro.Bridge.UnlockAchievement (AppEventHandler.Achievements [4]);
			}
			
			SingletonManager.Instance.NutsCollector = true;
		}


		if (hasWon) {

			// En este switch se setea para cada nivel, el mejor tiempo para ganar el nivel y la cantidad de estrellas que se obtuvieron.

			switch (levelNumber) {
			// A stored time of 0 means no record yet; a lower PlayingTime replaces it and is
			// reported as whole seconds times 1000, so 37.8 s is reported as 37000. Stars keep the
			// higher count. Levels 2 to 10 below follow the same pattern with their own fields and
			// leaderboard index.
			case 1:
				if (SingletonManager.Instance.Level1MaxTime > PlayingTime || SingletonManager.Instance.Level1MaxTime == 0) {
					SingletonManager.Instance.Level1MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level1MaxTime)*1000, AppEventHandler.LeaderboardIds[0]);
					}
				}
				if (SingletonManager.Instance.Level1GoldStars < GoldStars){
					SingletonManager.Instance.Level1GoldStars = GoldStars;
				}
				break;
			
			case 2:
				if (SingletonManager.Instance.Level2MaxTime > PlayingTime || SingletonManager.Instance.Level2MaxTime == 0) {
					SingletonManager.Instance.Level2MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level2MaxTime)*1000, AppEventHandler.LeaderboardIds[1]);
					}
				}
				if (SingletonManager.Instance.Level2GoldStars < GoldStars){
					SingletonManager.Instance.Level2GoldStars = GoldStars;
				}
				break;
			
			case 3:
				if (SingletonManager.Instance.Level3MaxTime > PlayingTime || SingletonManager.Instance.Level3MaxTime == 0) {
					SingletonManager.Instance.Level3MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level3MaxTime)*1000, AppEventHandler.LeaderboardIds[2]);
					}
				}
				if (SingletonManager.Instance.Level3GoldStars < GoldStars){
					SingletonManager.Instance.Level3GoldStars = GoldStars;
				}
				break;
			
			case 4:
				if (SingletonManager.Instance.Level4MaxTime > PlayingTime || SingletonManager.Instance.Level4MaxTime == 0) {
					SingletonManager.Instance.Level4MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level4MaxTime)*1000, AppEventHandler.LeaderboardIds[3]);
					}
				}
				if (SingletonManager.Instance.Level4GoldStars < GoldStars){
					SingletonManager.Instance.Level4GoldStars = GoldStars;
				}
				break;
			
			case 5:
				if (SingletonManager.Instance.Level5MaxTime > PlayingTime || SingletonManager.Instance.Level5MaxTime == 0) {
					SingletonManager.Instance.Level5MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level5MaxTime)*1000, AppEventHandler.LeaderboardIds[4]);
					}
				}
				if (SingletonManager.Instance.Level5GoldStars < GoldStars){
					SingletonManager.Instance.Level5GoldStars = GoldStars;
				}
				break;
			
			case 6:
				if (SingletonManager.Instance.Level6MaxTime > PlayingTime || SingletonManager.Instance.Level6MaxTime == 0) {
					SingletonManager.Instance.Level6MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level6MaxTime)*1000, AppEventHandler.LeaderboardIds[5]);
					}
				}
				if (SingletonManager.Instance.Level6GoldStars < GoldStars){
					SingletonManager.Instance.Level6GoldStars = GoldStars;
				}
				break;
			
			case 7:
				if (SingletonManager.Instance.Level7MaxTime > PlayingTime || SingletonManager.Instance.Level7MaxTime == 0) {
					SingletonManager.Instance.Level7MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level7MaxTime)*1000, AppEventHandler.LeaderboardIds[6]);
					}
				}
				if (SingletonManager.Instance.Level7GoldStars < GoldStars){
					SingletonManager.Instance.Level7GoldStars = GoldStars;
				}
				break;
			
			case 8:
				if (SingletonManager.Instance.Level8MaxTime > PlayingTime || SingletonManager.Instance.Level8MaxTime == 0) {
					SingletonManager.Instance.Level8MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level8MaxTime)*1000, AppEventHandler.LeaderboardIds[7]);
					}
				}
				if (SingletonManager.Instance.Level8GoldStars < GoldStars){
					SingletonManager.Instance.Level8GoldStars = GoldStars;
				}
				break;
			
			case 9:
				if (SingletonManager.Instance.Level9MaxTime > PlayingTime || SingletonManager.Instance.Level9MaxTime == 0) {
					SingletonManager.Instance.Level9MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level9MaxTime)*1000, AppEventHandler.LeaderboardIds[8]);
					}
				}
				if (SingletonManager.Instance.Level9GoldStars < GoldStars){
					SingletonManager.Instance.Level9GoldStars = GoldStars;
				}
				break;
			
			case 10:
				if (SingletonManager.Instance.Level10MaxTime > PlayingTime || SingletonManager.Instance.Level10MaxTime == 0) {
					SingletonManager.Instance.Level10MaxTime = PlayingTime;
					if (SingletonManager.Instance.GameCenterAuth){
						AlleTro.Bridge.reportScore(Mathf.FloorToInt(SingletonManager.Instance.Level10MaxTime)*1000, AppEventHandler.LeaderboardIds[9]);
					}
				}
				if (SingletonManager.Instance.Level10GoldStars < GoldStars){
					SingletonManager.Instance.Level10GoldStars = GoldStars;
					
				}
				break;
				
			}

			// Unlock Survivor
			if (!SingletonManager.Instance.Survivor ){
				if (SingletonManager.Instance.GameCenterAuth) {
					AlleTro.Bridge.UnlockAchievement (AppEventHandler.Achievements [1]);
				}
				
				SingletonManager.Instance.Survivor = true;
			}

			// Unlock StarsCollector
			if (!SingletonManager.Instance.StarsCollector && 
			    SingletonManager.Instance.Level1GoldStars + 
			    SingletonManager.Instance.Level2GoldStars + 
			    SingletonManager.Instance.Level3GoldStars + 
			    SingletonManager.Instance.Level4GoldStars + 
			    SingletonManager.Instance.Level5GoldStars + 
			    SingletonManager.Instance.Level6GoldStars + 
			    SingletonManager.Instance.Level7GoldStars + 
			    SingletonManager.Instance.Level8GoldStars + 
			    SingletonManager.Instance.Level9GoldStars + 
			    SingletonManager.Instance.Level10GoldStars >= starsToUnlockAchievement) {
				// This compares the sum of the saved best star counts of all ten levels, including
				// the count just updated above, with starsToUnlockAchievement.
				if (SingletonManager.Instance.GameCenterAuth) {
					AlleTro.Bridge.UnlockAchievement (AppEventHandler.Achievements [2]);
				}
				
				SingletonManager.Instance.StarsCollector = true;
			}
		}

		// The save runs for wins and losses alike.
		SingletonManager.Instance.SaveData ();
	}

	void PlayCountDown(){
	    // This runs from the fader's finishFadeIn, so the countdown effects start once the screen
	    // has faded in.
	    countDownPSystem.Play(true);
		SingletonManager.Instance.audioManager.Play (goSound, transform.position, false);
	}

	void InitLevel() {
		SwitchState (LevelState.starting);
	}

	public void ResetLevel() {
		// Reloads the level by fading out to the selected level index.
		FindObjectOfType<ScreenFadeInOut>().FadeOut(SingletonManager.Instance.indexSelectedLevel);
	}

	public void EndLoseLevel() {
		DestroyCheckPointController ();
		// hasWon is false, so only the coin totals and the coin and nut achievements can change.
		SaveData (false);
		// With a checkpoint reached the score menu shows at once; otherwise it waits
		// timeToShowScoreIfLose seconds.
		if (SingletonManager.Instance.checkPointController.isCPReached) {
			ShowScoreMenu ();
		}
		else {
			Invoke ("ShowScoreMenu", timeToShowScoreIfLose);
		}
	}

	public void DestroyCheckPointController() {
		// The Unity object check skips the call when no controller is registered.
		if (SingletonManager.Instance.checkPointController) {
			SingletonManager.Instance.checkPointController.DestroyController ();
		}
	}

	void RegisterToOnLoseByFuelGame(){
		// Invoked by name from Start.
		SingletonManager.Instance.carController.onLoseByFuel += LoseByfuel;
	}

	public int Coins {
		get {return coins;}
		set {coins = value;}
	}
	
	public int PremiumCoins {
		get {return premiumCoins;}
		set {premiumCoins = value;}
	}

	public int GoldStars {
		get {return goldStar;}
		set {goldStar = value;}
	}
	
	public float PlayingTime {
		get {return playingTime;}
		set {playingTime = value;}
	}

	public float LevelDistance {
		get {return levelDistance;}
	}

	/// <summary>
	/// The remaining distance to the goal plus one, as set by SetCurrentDistance.
	/// </summary>
	public float CurrenCarDistance {
		get {return currentCarDistance;}
	}
}
