/*
 * Runs a level-selection screen that switches between a level list and a shop panel, locks or
 * unlocks each level button from stored gold-star counts, and fades to another scene when a level
 * is picked. On Start, the levels are walked in array order, and each level after the first
 * unlocks only if the level before it has more than zero gold stars; the panels are then refreshed
 * and the coin totals shown. Each public level handler passes a 1-based number to one shared
 * loader. That loader treats an active padlock as "locked" and either loads the level or plays the
 * padlock animation.
 */
using System;
using UnityEngine;

public class SelectLevelManager : MonoBehaviour
{
	
	public GameObject selectLevelMenuRoot;
	public GameObject shopMenuRoot;
	public GameObject topBarRoot;
	
	/// <summary>
	/// Array order matters: element 0 is level 1, and only the first ten elements are set up, with
	/// later ones only logged.
	/// </summary>
	public GUILevel[] levels;
	
	public UILabel coinsLabel;
	public UILabel premiumCoinsLabel;
	
	public GameObject topBarButton;
	
	public AudioClip padLockSound;
	public AudioClip normalSound;
	
	// Only for test purposes
	bool unlockAllLevels;
	
	/// <summary>
	/// The panel refresh runs here through EnableSelectLevel_Button and again at the end of
	/// CheckLevelProperties, once padlocks and stars are set.
	/// </summary>
	void Start ()
	{
		
		EnableSelectLevel_Button();
		CheckLevelProperties();
		
		SingletonManager.Instance.audioManager.SceneNeedsMute();
	}
	
	void SetCoins()
	{
		coinsLabel.text = SingletonManager.Instance.CoinsEarned.ToString();
		premiumCoinsLabel.text = SingletonManager.Instance.PremiumCoinsEarned.ToString();
	}
	
	/// <summary>
	/// Public so a button can return from the shop; besides showing the list, it logs the screen
	/// view.
	/// </summary>
	public void EnableSelectLevel_Button()
	{
		RefreshStuff();
		
		SingletonManager.Instance.GABridge.logScreenGoogleAnalytics("Select Level");
	}
	
	/// <summary>
	/// Shows the list and the full top bar, hides the shop and rewrites both coin labels from the
	/// singleton's current totals.
	/// </summary>
	void RefreshStuff()
	{
		selectLevelMenuRoot.SetActive(true);
		
		EnableTopBar();
		
		SingletonManager.Instance.RefreshPanelNGUI(selectLevelMenuRoot);
		
		shopMenuRoot.SetActive(false);
		
		SetCoins();
	}
	
	public void EnableShop_Button()
	{
		shopMenuRoot.SetActive(true);
		SingletonManager.Instance.RefreshPanelNGUI(shopMenuRoot);
		selectLevelMenuRoot.SetActive(false);
		
		// Passing false hides only topBarButton and leaves topBarRoot visible over the shop.
		DisableTopBar(false);
		
		SingletonManager.Instance.GABridge.logScreenGoogleAnalytics("Coins Menu");
	}
	
	void EnableTopBar ()
	{
		topBarRoot.SetActive(true);
		topBarButton.SetActive(true);
		
		SingletonManager.Instance.RefreshPanelNGUI(topBarRoot);
	}
	
	/// <summary>
	/// With complete true, only the root is switched off, so topBarButton keeps its own active
	/// state; EnableTopBar turns both back on.
	/// </summary>
	void DisableTopBar (bool complete = true)
	{
		if(complete)
			topBarRoot.SetActive(false);
		else
			topBarButton.SetActive(false);
	}
	
	void CheckLevelProperties()
	{
		// i is the 1-based level number matching the array position; for example, the third
		// element gets i = 3 and unlocks only if Level2GoldStars > 0.
		int i = 1;
		
		foreach(GUILevel level in levels)
		{
			
			switch (i)
			{
			// Level 1 is unlocked whatever its star count.
			case 1:
				EnableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level1GoldStars, level);
				break;
			case 2:
				if(SingletonManager.Instance.Level1GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level2GoldStars, level);
				break;
			case 3:
				if(SingletonManager.Instance.Level2GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level3GoldStars, level);
				break;
			case 4:
				if(SingletonManager.Instance.Level3GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level4GoldStars, level);
				break;
			case 5:
				if(SingletonManager.Instance.Level4GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level5GoldStars, level);
				break;
			case 6:
				if(SingletonManager.Instance.Level5GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level6GoldStars, level);
				break;
			case 7:
				if(SingletonManager.Instance.Level6GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level7GoldStars, level);
				break;
			case 8:
				if(SingletonManager.Instance.Level7GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level8GoldStars, level);
				break;
			case 9:
				if(SingletonManager.Instance.Level8GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level9GoldStars, level);
				break;
			case 10:
				if(SingletonManager.Instance.Level9GoldStars > 0)
					EnableButton(level.levelButton, level.padlock);
				else 
					DisableButton(level.levelButton, level.padlock);
				ActivateStars(SingletonManager.Instance.Level10GoldStars, level);
				break;
			// Elements past the tenth get no padlock or star setup.
			default:
				Debug.Log("Salimos del switch");
				break;
			}
			
			i++;
			
		}
		
		// Refreshing after the loop lets the NGUI panel redraw with the new padlocks, colors and
		// stars.
		RefreshStuff();
		
	}
	
	/// <summary>
	/// The sprite must carry a UIPlaySound, or the clip assignment throws. The color step swaps
	/// defaultColor and disabledColor, so a second call on the same button would swap them back;
	/// here it runs once per Start.
	/// </summary>
	void EnableButton(UISprite sprite, GameObject padlock)
	{
		padlock.SetActive(false);
		
		sprite.GetComponent<UIPlaySound>().audioClip = normalSound;
		
		if(sprite.GetComponent<UIButton>() != null)
		{
			UIButton _UIButton = sprite.GetComponent<UIButton>();
			
			Color oldColor = _UIButton.disabledColor;
			Color newColor = _UIButton.defaultColor;
			_UIButton.disabledColor = newColor;
			_UIButton.defaultColor = oldColor;
			
			sprite.MakePixelPerfect();
			
		}
	}
	
	/// <summary>
	/// Shows one gold star per point and empty stars for the rest; a value of 2 lights left and
	/// right and leaves the center empty. Values outside 0–3 leave the star objects as they were.
	/// </summary>
	void ActivateStars(int stars, GUILevel _GUILevel)
	{
		switch (stars)
		{		
		case 0:
			
			//Gold
			_GUILevel.leftStar_Gold.SetActive(false);
			_GUILevel.centerStar_Gold.SetActive(false);
			_GUILevel.rightStar_Gold.SetActive(false);
			
			//Empty
			_GUILevel.leftStar_Empty.SetActive(true);
			_GUILevel.centerStar_Empty.SetActive(true);
			_GUILevel.rightStar_Empty.SetActive(true);			
			
			break;
		case 1:
			
			//Gold
			_GUILevel.leftStar_Gold.SetActive(true);
			_GUILevel.centerStar_Gold.SetActive(false);
			_GUILevel.rightStar_Gold.SetActive(false);
			
			//Empty
			_GUILevel.leftStar_Empty.SetActive(false);
			_GUILevel.centerStar_Empty.SetActive(true);
			_GUILevel.rightStar_Empty.SetActive(true);			
			
			break;
		case 2:
			
			//Gold
			_GUILevel.leftStar_Gold.SetActive(true);
			_GUILevel.centerStar_Gold.SetActive(false);
			_GUILevel.rightStar_Gold.SetActive(true);
			
			//Empty
			_GUILevel.leftStar_Empty.SetActive(false);
			_GUILevel.centerStar_Empty.SetActive(true);
			_GUILevel.rightStar_Empty.SetActive(false);			
			
			break;
		case 3:
			
			//Gold
			_GUILevel.leftStar_Gold.SetActive(true);
			_GUILevel.centerStar_Gold.SetActive(true);
			_GUILevel.rightStar_Gold.SetActive(true);
			
			//Empty
			_GUILevel.leftStar_Empty.SetActive(false);
			_GUILevel.centerStar_Empty.SetActive(false);
			_GUILevel.rightStar_Empty.SetActive(false);			
			
			break;
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// Shows the padlock and plays the padlock sound on click. Setting pressed and hover to the
	/// default color stops the locked button from changing color on touch.
	/// </summary>
	void DisableButton(UISprite sprite, GameObject padlock)
	{
		padlock.SetActive(true);
		
		sprite.GetComponent<UIPlaySound>().audioClip = padLockSound;
		
		if(sprite.GetComponent<UIButton>() != null)
		{
			UIButton _UIButton = sprite.GetComponent<UIButton>();
			Color oldColor = _UIButton.defaultColor;
			_UIButton.pressed = oldColor;
			_UIButton.hover = oldColor;
			_UIButton.defaultColor = oldColor;
			
			sprite.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Fades back to "MainMenu"; if no ScreenFadeInOut exists in the scene, it only logs a warning
	/// and stays put.
	/// </summary>
	public void LoadPreviousScene()
	{
		ScreenFadeInOut screenFade = UnityEngine.Object.FindObjectOfType<ScreenFadeInOut>();
		
		if (screenFade == null)
		{
			Debug.LogWarning("No se encuentra el ScreenFadeInOut añadido a la escena");
		}
		else
		{
			screenFade.FadeOut("MainMenu");
		}
	}

	/// <summary>
	/// index is 1-based, so levels[index - 1] is read. The padlock's activeSelf, set by
	/// CheckLevelProperties, is the lock flag: LoadNextScene(3) checks levels[2]. If unlocked, it
	/// stores 3 in indexSelectedLevel and fades to "CarUpgrades"; otherwise it plays the padlock's
	/// TweenScale.
	/// </summary>
	void LoadNextScene (int index)
	{
		ScreenFadeInOut screenFade = UnityEngine.Object.FindObjectOfType<ScreenFadeInOut>();
		
		if (screenFade == null)
		{
			Debug.LogWarning("No se encuentra el ScreenFadeInOut añadido a la escena");
		}
		else
		{
			
			if(!levels[index - 1].padlock.activeSelf)
			{
				SingletonManager.Instance.indexSelectedLevel = index;
				screenFade.FadeOut("CarUpgrades");
			}
			else
			{
				TweenScale _TweenScale = levels[index - 1].padlock.GetComponent<TweenScale>();
				if(_TweenScale != null)
				{
					_TweenScale.PlayForward();				
				}
				else
				{
					Debug.LogWarning("Al candado le falta un TweenScale");
				}
			}
			
			//  Only for test purposes
			if(unlockAllLevels)
			{
				// This test path runs after the padlock branch whatever the padlock state, so with
				// the flag set a locked level plays its tween and still loads.
				SingletonManager.Instance.indexSelectedLevel = index;
				screenFade.FadeOut("CarUpgrades");
			}
		}
	}
	
	/// <summary>
	/// Each handler is a parameterless entry point for one level button and passes its fixed
	/// 1-based level number.
	/// </summary>
	public void LoadLevel_One()
	{
		LoadNextScene(1);
	}
	
	public void LoadLevel_Two()
	{
		LoadNextScene(2);
	}
	
	public void LoadLevel_Three()
	{
		LoadNextScene(3);
	}
	
	public void LoadLevel_Four()
	{
		LoadNextScene(4);
	}
	
	public void LoadLevel_Five()
	{
		LoadNextScene(5);
	}
	
	public void LoadLevel_Six()
	{
		LoadNextScene(6);
	}
	
	public void LoadLevel_Seven()
	{
		LoadNextScene(7);
	}
	
	public void LoadLevel_Eigth()
	{
		LoadNextScene(8);
	}
	
	public void LoadLevel_Nine()
	{
		LoadNextScene(9);
	}
	
	public void LoadLevel_Ten()
	{
		LoadNextScene(10);
	}
	
}
