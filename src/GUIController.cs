/*
 * Runs the level's NGUI HUD and its overlay menus through the shared SingletonManager. Start
 * registers this controller, subscribes to the level's win and lose events, and hides every menu
 * root except the HUD. After that, Update copies time, coins, distance, fuel and life into the HUD
 * labels each frame. The button handlers switch which root is active, mostly calling
 * RefreshPanelNGUI after showing one. Pausing sets Time.timeScale to 0; unpausing, retrying and
 * going back to the map set it to 1.
 */
using UnityEngine;

/// <summary>
/// The level's HUD and its pause, score, continue and shop menus
/// </summary>
public class GUIController : MonoBehaviour
{
	#region Menus
	public GameObject hudRoot;
	public GameObject scoreMenuRoot;
	public GameObject shopMenuRoot;
	public GameObject pauseMenuRoot;
	public GameObject continueGameRoot;
	#endregion

	#region HUD
	public UILabel timeLabel;
	public UILabel coinsLabel;
	public UILabel premiumCoinsLabel;
	public UILabel distanceLabel;
	public UILabel fuelLabel;
	public UILabel lifeLabel;
	public UILabel checkPointLabel;
	public GameObject lifeBar;
	public GameObject[] levelStars;
	#endregion

	#region Score menu
	public UILabel scoreTitleLabel;
	public UILabel scoreTimeLabel;
	public UILabel scoreCoinsLabel;
	public UILabel scorePremiumCoinsLabel;
	public GameObject[] scoreStars;
	#endregion

	#region Shop top bar
	public UILabel totalCoinsLabel;
	public UILabel totalPremiumCoinsLabel;
	#endregion

	#region events
	/// <summary>
	/// Each delegate starts as an empty lambda, so pauseAction(), unPauseAction() and enableScore()
	/// can be called with no subscriber and no null check. Assigning null to one would make its
	/// call throw.
	/// </summary>
	public System.Action pauseAction = delegate() {};
	public System.Action unPauseAction = delegate() {};
	public System.Action enableScore = delegate() {};
	#endregion

	/// <summary>
	/// Holds the last outcome the level reported. It stays false until either event fires, so a
	/// score menu opened before that shows GAME OVER.
	/// </summary>
	bool hasWon;

	void Start ()
	{
		SingletonManager.Instance.guiController = this;

		// These handlers keep hasWon current for the title that EnableScoreMenu_Button builds.
		SingletonManager.Instance.levelController.onWinGame += OnWinGame;
		SingletonManager.Instance.levelController.onLoseGame += OnLoseGame;

		// Every root is hidden regardless of how it was left in the scene, so the level starts
		// with only the HUD showing.
		scoreMenuRoot.SetActive(false);
		shopMenuRoot.SetActive(false);
		pauseMenuRoot.SetActive(false);
		continueGameRoot.SetActive(false);
		checkPointLabel.gameObject.SetActive(false);

		hudRoot.SetActive(true);
		SingletonManager.Instance.RefreshPanelNGUI(hudRoot);

		// Update refreshes neither the stars nor the saved totals, so they are filled once here.
		// CheckLevelStars and SetCoins must be called again when those values change.
		CheckLevelStars();
		SetCoins();
	}
	
	void Update ()
	{
		LevelController levelController = SingletonManager.Instance.levelController;

		// Uses the "0.00" format, so a time of 12.3 shows as "12.30".
		timeLabel.text = levelController.PlayingTime.ToString("0.00");
		coinsLabel.text = levelController.Coins.ToString();
		premiumCoinsLabel.text = levelController.PremiumCoins.ToString();
		// A car at 153.6 m on a 500 m level shows as "154/500 m".
		distanceLabel.text = levelController.CurrenCarDistance.ToString("0") + "/" + levelController.LevelDistance.ToString("0") + " m";

		fuelLabel.text = SingletonManager.Instance.carController.CurrentFuel.ToString("0") + "/" + SingletonManager.Instance.carController.maxFuel.ToString("0");
		lifeLabel.text = SingletonManager.Instance.healthController.CurrentLifePoints.ToString("0") + "/" + SingletonManager.Instance.healthController.MaxLifePoints.ToString("0");
	}

	#region Level events
	void OnWinGame ()
	{
		hasWon = true;
	}

	void OnLoseGame ()
	{
		hasWon = false;
	}
	#endregion

	#region HUD
	/// <summary>
	/// Lights one star for each gold star picked up in the level
	/// </summary>
	public void CheckLevelStars ()
	{
		for (int i = 0; i < levelStars.Length; i++) {
			// With 3 star objects and GoldStars = 2, indices 0 and 1 turn on and index 2 turns
			// off. A GoldStars value above the array length simply lights every star.
			levelStars[i].SetActive(i < SingletonManager.Instance.levelController.GoldStars);
		}
	}

	public void ShowLifeBar (bool show)
	{
		lifeBar.SetActive(show);
	}

	/// <summary>
	/// Shows the saved totals of coins and nuts in the shop's top bar
	/// </summary>
	public void SetCoins ()
	{
		totalCoinsLabel.text = SingletonManager.Instance.CoinsEarned.ToString();
		totalPremiumCoinsLabel.text = SingletonManager.Instance.PremiumCoinsEarned.ToString();
	}
	#endregion

	#region Pause menu
	public void EnablePauseMenu_Button ()
	{
		pauseMenuRoot.SetActive(true);
		SingletonManager.Instance.RefreshPanelNGUI(pauseMenuRoot);

		// Update keeps running at a scale of 0, so the HUD labels still refresh while paused.
		// InputController stops driving while the scale is 0.
		Time.timeScale = 0;
		pauseAction();
	}

	public void DisablePauseMenu_Button ()
	{
		pauseMenuRoot.SetActive(false);

		Time.timeScale = 1;
		unPauseAction();
	}
	#endregion

	#region Score menu
	public void EnableScoreMenu_Button ()
	{
		LevelController levelController = SingletonManager.Instance.levelController;

		// Every other root is hidden first, so the score menu is the only one shown, whichever
		// menu it was opened from.
		hudRoot.SetActive(false);
		pauseMenuRoot.SetActive(false);
		continueGameRoot.SetActive(false);
		shopMenuRoot.SetActive(false);

		scoreMenuRoot.SetActive(true);

		scoreTitleLabel.text = hasWon ? "LEVEL COMPLETE" : "GAME OVER";
		scoreTimeLabel.text = levelController.PlayingTime.ToString("0.00");
		scoreCoinsLabel.text = levelController.Coins.ToString();
		scorePremiumCoinsLabel.text = levelController.PremiumCoins.ToString();

		for (int i = 0; i < scoreStars.Length; i++) {
			scoreStars[i].SetActive(i < levelController.GoldStars);
		}

		SingletonManager.Instance.RefreshPanelNGUI(scoreMenuRoot);
		// Refreshes the saved totals in the shop's top bar along with the score.
		SetCoins();

		// Subscribers are notified only after the menu and its labels are fully built.
		enableScore();
	}

	/// <summary>
	/// Plays the level again from its start
	/// </summary>
	public void Retry_Button ()
	{
		// The fade runs on scaled time
		Time.timeScale = 1;
		SingletonManager.Instance.levelController.DestroyCheckPointController();
		SingletonManager.Instance.levelController.ResetLevel();
	}

	/// <summary>
	/// Goes back to the level selection map
	/// </summary>
	public void BackToMap_Button ()
	{
		// The fade runs on scaled time
		Time.timeScale = 1;
		SingletonManager.Instance.levelController.DestroyCheckPointController();
		// The fade component is looked up by type at click time. If none is in the scene,
		// FindObjectOfType returns null and this call throws.
		FindObjectOfType<ScreenFadeInOut>().FadeOut("SelectLevel");
	}
	#endregion

	#region Continue menu
	/// <summary>
	/// Offers to continue from the reached check point
	/// </summary>
	public void EnableContinueGameMenu ()
	{
		// Only the HUD is hidden here; any other root keeps its current state.
		hudRoot.SetActive(false);

		continueGameRoot.SetActive(true);
		SingletonManager.Instance.RefreshPanelNGUI(continueGameRoot);
	}

	/// <summary>
	/// Continues from the check point; on devices after watching a video (AppEventHandler resets the level when it ends)
	/// </summary>
	public void ContinueGame_Button ()
	{
		// On a device the level is not reset here. The ad flag is set first, and then the rewarded
		// video is requested with the "check-point" tag.
		if (AppEventHandler.isiOSorAndroid) {
			SingletonManager.Instance.checkPointController.IsADSeen = true;
			AlleTro.Bridge.showHZIncentivizedAd("check-point");
		}
		else {
			// Without the video step, the level resets at once.
			SingletonManager.Instance.levelController.ResetLevel();
		}
	}

	public void DeclineContinueGame_Button ()
	{
		continueGameRoot.SetActive(false);
		// Hides the offer and hands control back to the level to end it as a loss.
		SingletonManager.Instance.levelController.EndLoseLevel();
	}
	#endregion

	#region Shop menu
	public void EnableShop_Button ()
	{
		// The shop replaces the pause menu without touching Time.timeScale, so the game stays
		// paused. DisableShop_Button returns to the pause menu, not to play.
		shopMenuRoot.SetActive(true);
		pauseMenuRoot.SetActive(false);

		SetCoins();
		SingletonManager.Instance.RefreshPanelNGUI(shopMenuRoot);

		SingletonManager.Instance.GABridge.logScreenGoogleAnalytics("Coins Menu");
	}

	public void DisableShop_Button ()
	{
		shopMenuRoot.SetActive(false);

		pauseMenuRoot.SetActive(true);
		SingletonManager.Instance.RefreshPanelNGUI(pauseMenuRoot);
	}
	#endregion
}
