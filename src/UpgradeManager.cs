using UnityEngine;

/// <summary>
/// Manager for upgrade's scene
/// </summary>
public class UpgradeManager : MonoBehaviour 
{
	/// <summary>
	/// Shop menu root NGUI panel
	/// </summary>
	public GameObject shopMenuRoot;
	/// <summary>
	/// UPgrades menu root NGUI panel
	/// </summary>
	public GameObject upgradesRoot;
	/// <summary>
	/// The top bar root NGUI panel
	/// </summary>
	public GameObject topBarRoot;
	/// <summary>
	/// Badge label gameobject
	/// </summary>
	public GameObject MoreGamesBadgeLabel;
	/// <summary>
	/// Badge sprite gameobject
	/// </summary>
	public GameObject MoreGamesBadgeSprite;

	/// <summary>
	/// Life upgrade UIButton
	/// </summary>
	public UIButton lifeUpgradeButton;
	/// <summary>
	/// List of red arrows sprites for life upgrades
	/// </summary>
	public GameObject[] lifeUpgradeSprites;

	/// <summary>
	/// Power upgrade UIButton
	/// </summary>
	public UIButton powerUpgradeButton;
	/// <summary>
	/// List of red arrows sprites for power upgrades
	/// </summary>
	public GameObject[] powerUpgradeSprites;

	/// <summary>
	/// Fuel upgrade UIButton
	/// </summary>
	public UIButton fuelUpgradeButton;
	/// <summary>
	/// List of red arrows sprites for fuel upgrades
	/// </summary>
	public GameObject[] fuelUpgradeSprites;

	/// <summary>
	/// Control upgrade UIButton
	/// </summary>
	public UIButton controlUpgradeButton;
	/// <summary>
	/// List of red arrows sprites for control upgrades
	/// </summary>
	public GameObject[] controlUpgradeSprites;

	/// <summary>
	/// Upgrade coins label
	/// </summary>
	public UILabel coinsLabel;
	/// <summary>
	/// Upgrade premium coins label
	/// </summary>
	public UILabel premiumCoinsLabel;

	// LABELS OF PRIZES TO SHOW
	public UILabel lifeUpgrade_Price;
	public UILabel powerUpgrade_Price;
	public UILabel fuelUpgrade_Price;
	public UILabel controlUpgrade_Price;
	public UILabel x2_Price;

	public GameObject topBarButton;

	// Button X2
	public UIButton x2_Button;

	/// <summary>
	/// List of normal coin sprites for upgrades
	/// </summary>
	public GameObject[] upgradeCoinSprite;
	/// <summary>
	/// List of premium coin sprites for upgrades
	/// </summary>
	public GameObject[] upgradePremiumCoinSprite;

	void Start()
	{
		// We set the reference to this UpgradeManager script to the SingletonManager as it must be instantiated for each new scene
		SingletonManager.Instance.upgradeManager = this;

		// We set the reference to this gameobject to the coinsPurchaseController
		SingletonManager.Instance.coinsPurchasesManager.GUISceneController = gameObject;

		// We show the upgrades panel and check if we need to show the more games badge
		EnableUpgrades_Button();

		// Mute if music is off
		SingletonManager.Instance.audioManager.SceneNeedsMute();
	}
	
	/// <summary>
	/// Sets the coins in the labels
	/// </summary>
	public void SetCoins()
	{
		coinsLabel.text = SingletonManager.Instance.CoinsEarned.ToString();
		premiumCoinsLabel.text = SingletonManager.Instance.PremiumCoinsEarned.ToString();
	}

	/// <summary>
	/// Enables the shop root panel and sets the correct values
	/// </summary>
	public void EnableShop_Button()
	{
		// We enable the shop menu gameobject
		shopMenuRoot.gameObject.SetActive(true);
		// We reset all values of the NGUI panel
		SingletonManager.Instance.RefreshPanelNGUI(shopMenuRoot);

		// We disable the back button of the top bar
		DisableTopBar(false);

		// We disable the upgrades root panel
		upgradesRoot.gameObject.SetActive(false);
		// Track GA
		SingletonManager.Instance.GABridge.logScreenGoogleAnalytics("Coins Menu");
	}

	/// <summary>
	/// Enables the upgrades root panel and sets the correct values
	/// </summary>
	public void EnableUpgrades_Button()
	{
		upgradesRoot.gameObject.SetActive(true);
		
		// We check if shows the badge
		if(SingletonManager.Instance.Badge>0)
		{
			MoreGamesBadgeLabel.SetActive(true);
			MoreGamesBadgeSprite.SetActive(true);
			MoreGamesBadgeLabel.GetComponent<UILabel>().text = SingletonManager.Instance.Badge.ToString();
		}
		else
		{
			MoreGamesBadgeLabel.SetActive(false);
			MoreGamesBadgeSprite.SetActive(false);
		}
		
		EnableTopBar();
		// We check if x2 is activated
		if(SingletonManager.Instance.X2Multiplier>1)
		{
			// We disable the button and print DONE label
			x2_Button.enabled = false;
			x2_Button.defaultColor = Color.grey;
			x2_Price.text = "DONE!";
		}
		else
		{
			if (AppEventHandler.isiOSorAndroid) 
			{
				if(AlleTro.Bridge.IsStoreLoaded)
				{
					x2_Price.text = AlleTro.Bridge.getProductLocalizedPrice("com.alletro.stunttruck.doublecoins");
				}
				else
				{
					x2_Price.text = "BUY";
					AlleTro.Bridge.loadStore();
				}
			}
		}
		
		// We reset all values of the NGUI panel
		SingletonManager.Instance.RefreshPanelNGUI(upgradesRoot);
		
		shopMenuRoot.gameObject.SetActive(false);
		
		// We check all values of the car that has been selected
		CheckCarProperties();
		
		// Track GA
		SingletonManager.Instance.GABridge.logScreenGoogleAnalytics("Upgrades Menu");
	}
	
	/// <summary>
	/// Updates the badge.
	/// </summary>
	public void UpdateBadge()
	{
		MoreGamesBadgeLabel.SetActive(true);
		MoreGamesBadgeSprite.SetActive(true);
		MoreGamesBadgeLabel.GetComponent<UILabel>().text = SingletonManager.Instance.Badge.ToString();
	}

	/// <summary>
	/// Enables the top bar.
	/// </summary>
	void EnableTopBar()
	{
		topBarRoot.SetActive(true);
		topBarButton.SetActive(true);

		// We reset all values of the NGUI panel
		SingletonManager.Instance.RefreshPanelNGUI(topBarRoot);
	}

	/// <summary>
	/// Disables the top bar or only its back button.
	/// </summary>
	/// <param name="complete">If set to <c>true</c> disables the whole topbar,
	/// otherwise only the button</param>
	void DisableTopBar(bool complete=true)
	{
		if(complete)
		{
			topBarRoot.SetActive(false);
		}
		else
		{ 
			topBarButton.SetActive(false);
		}
	}

	/// <summary>
	/// Checks the car properties to set the correct values.
	/// </summary>
	void CheckCarProperties()
	{
		// We disable all coin sprites
		for(int i=0;i<upgradeCoinSprite.Length;i++)
		{
			upgradeCoinSprite[i].SetActive(false);
			upgradePremiumCoinSprite[i].SetActive(false);
		}

		// We disable all arrrows
		for(int i=0;i<lifeUpgradeSprites.Length;i++)
		{
			lifeUpgradeSprites[i].SetActive(false);
		}
		for(int i=0;i<powerUpgradeSprites.Length;i++)
		{
			powerUpgradeSprites[i].SetActive(false);
		}
		for(int i=0;i<fuelUpgradeSprites.Length;i++)
		{
			fuelUpgradeSprites[i].SetActive(false);
		}
		for(int i=0;i<controlUpgradeSprites.Length;i++)
		{
			controlUpgradeSprites[i].SetActive(false);
		}

		switch (SingletonManager.Instance.indexSelectedCar) 
		{
		case 0: // OJS

			// We show the arrows
			if(SingletonManager.Instance.Car00Life >0)
			{
				lifeUpgradeSprites[SingletonManager.Instance.Car00Life-1].SetActive(true);
			}

			if(SingletonManager.Instance.Car00Power >0)
			{
				powerUpgradeSprites[SingletonManager.Instance.Car00Power-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car00Fuel >0)
			{
				fuelUpgradeSprites[SingletonManager.Instance.Car00Fuel-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car00Control >0)
			{
				controlUpgradeSprites[SingletonManager.Instance.Car00Control-1].SetActive(true);
			}

			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car00Life))	
			{
				upgradeCoinSprite[0].SetActive(true);
				upgradePremiumCoinSprite[0].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[0].SetActive(false);
				upgradePremiumCoinSprite[0].SetActive(true);
			}

			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car00Power))	
			{
				upgradeCoinSprite[1].SetActive(true);
				upgradePremiumCoinSprite[1].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[1].SetActive(false);
				upgradePremiumCoinSprite[1].SetActive(true);
			}

			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car00Fuel))	
			{
				upgradeCoinSprite[2].SetActive(true);
				upgradePremiumCoinSprite[2].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[2].SetActive(false);
				upgradePremiumCoinSprite[2].SetActive(true);
			}

			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car00Control))	
			{
				upgradeCoinSprite[3].SetActive(true);
				upgradePremiumCoinSprite[3].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[3].SetActive(false);
				upgradePremiumCoinSprite[3].SetActive(true);
			}

			// We set the labels
			if(SingletonManager.Instance.Car00Life <8)
			{
				lifeUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car00Life].ToString();
				
			}
			else
			{
				DisableButton(lifeUpgradeButton,lifeUpgrade_Price, 0);
			}

			if(SingletonManager.Instance.Car00Power <8)
			{
				powerUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car00Power].ToString();
				
			}
			else
			{
				DisableButton(powerUpgradeButton,powerUpgrade_Price, 1);
			}

			if(SingletonManager.Instance.Car00Fuel <8)
			{
				fuelUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car00Fuel].ToString();
				
			}
			else
			{
				DisableButton(fuelUpgradeButton,fuelUpgrade_Price, 2);
			}
			
			if(SingletonManager.Instance.Car00Control <8)
			{
				controlUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car00Control].ToString();
				
			}
			else
			{
				DisableButton(controlUpgradeButton,controlUpgrade_Price, 3);
			}
			break;
		case 1: // VIKING

			// We show the arrows
			if(SingletonManager.Instance.Car01Life >0)
			{
				lifeUpgradeSprites[SingletonManager.Instance.Car01Life-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car01Power >0)
			{
				powerUpgradeSprites[SingletonManager.Instance.Car01Power-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car01Fuel >0)
			{
				fuelUpgradeSprites[SingletonManager.Instance.Car01Fuel-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car01Control >0)
			{
				controlUpgradeSprites[SingletonManager.Instance.Car01Control-1].SetActive(true);
			}

			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car01Life))	
			{
				upgradeCoinSprite[0].SetActive(true);
				upgradePremiumCoinSprite[0].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[0].SetActive(false);
				upgradePremiumCoinSprite[0].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car01Power))	
			{
				upgradeCoinSprite[1].SetActive(true);
				upgradePremiumCoinSprite[1].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[1].SetActive(false);
				upgradePremiumCoinSprite[1].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car01Fuel))	
			{
				upgradeCoinSprite[2].SetActive(true);
				upgradePremiumCoinSprite[2].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[2].SetActive(false);
				upgradePremiumCoinSprite[2].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car01Control))	
			{
				upgradeCoinSprite[3].SetActive(true);
				upgradePremiumCoinSprite[3].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[3].SetActive(false);
				upgradePremiumCoinSprite[3].SetActive(true);
			}

			// We set the labels
			if(SingletonManager.Instance.Car01Life <8)
			{
				lifeUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car01Life].ToString();
				
			}
			else
			{
				DisableButton(lifeUpgradeButton,lifeUpgrade_Price, 0);
			}
			
			if(SingletonManager.Instance.Car01Power <8)
			{
				powerUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car01Power].ToString();
				
			}
			else
			{
				DisableButton(powerUpgradeButton,powerUpgrade_Price, 1);
			}
			
			if(SingletonManager.Instance.Car01Fuel <8)
			{
				fuelUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car01Fuel].ToString();
				
			}
			else
			{
				DisableButton(fuelUpgradeButton,fuelUpgrade_Price, 2);
			}
			
			if(SingletonManager.Instance.Car01Control <8)
			{
				controlUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car01Control].ToString();
				
			}
			else
			{
				DisableButton(controlUpgradeButton,controlUpgrade_Price, 3);
			}
			break;
		case 2: // PINK

			// We show the arrows
			if(SingletonManager.Instance.Car02Life >0)
			{
				lifeUpgradeSprites[SingletonManager.Instance.Car02Life-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car02Power >0)
			{
				powerUpgradeSprites[SingletonManager.Instance.Car02Power-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car02Fuel >0)
			{
				fuelUpgradeSprites[SingletonManager.Instance.Car02Fuel-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car02Control >0)
			{
				controlUpgradeSprites[SingletonManager.Instance.Car02Control-1].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car02Life))	
			{
				upgradeCoinSprite[0].SetActive(true);
				upgradePremiumCoinSprite[0].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[0].SetActive(false);
				upgradePremiumCoinSprite[0].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car02Power))	
			{
				upgradeCoinSprite[1].SetActive(true);
				upgradePremiumCoinSprite[1].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[1].SetActive(false);
				upgradePremiumCoinSprite[1].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car02Fuel))	
			{
				upgradeCoinSprite[2].SetActive(true);
				upgradePremiumCoinSprite[2].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[2].SetActive(false);
				upgradePremiumCoinSprite[2].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car02Control))	
			{
				upgradeCoinSprite[3].SetActive(true);
				upgradePremiumCoinSprite[3].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[3].SetActive(false);
				upgradePremiumCoinSprite[3].SetActive(true);
			}

			// We set the labels
			if(SingletonManager.Instance.Car02Life <8)
			{
				lifeUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car02Life].ToString();
				
			}
			else
			{
				DisableButton(lifeUpgradeButton,lifeUpgrade_Price, 0);
			}
			
			if(SingletonManager.Instance.Car02Power <8)
			{
				powerUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car02Power].ToString();
				
			}
			else
			{
				DisableButton(powerUpgradeButton,powerUpgrade_Price, 1);
			}
			
			if(SingletonManager.Instance.Car02Fuel <8)
			{
				fuelUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car02Fuel].ToString();
				
			}
			else
			{
				DisableButton(fuelUpgradeButton,fuelUpgrade_Price, 2);
			}
			
			if(SingletonManager.Instance.Car02Control <8)
			{
				controlUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car02Control].ToString();
				
			}
			else
			{
				DisableButton(controlUpgradeButton,controlUpgrade_Price, 3);
			}
			break;
		case 3: // BLACK

			// We show the arrows
			if(SingletonManager.Instance.Car03Life >0)
			{
				lifeUpgradeSprites[SingletonManager.Instance.Car03Life-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car03Power >0)
			{
				powerUpgradeSprites[SingletonManager.Instance.Car03Power-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car03Fuel >0)
			{
				fuelUpgradeSprites[SingletonManager.Instance.Car03Fuel-1].SetActive(true);
			}
			if(SingletonManager.Instance.Car03Control >0)
			{
				controlUpgradeSprites[SingletonManager.Instance.Car03Control-1].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car03Life))	
			{
				upgradeCoinSprite[0].SetActive(true);
				upgradePremiumCoinSprite[0].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[0].SetActive(false);
				upgradePremiumCoinSprite[0].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car03Power))	
			{
				upgradeCoinSprite[1].SetActive(true);
				upgradePremiumCoinSprite[1].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[1].SetActive(false);
				upgradePremiumCoinSprite[1].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car03Fuel))	
			{
				upgradeCoinSprite[2].SetActive(true);
				upgradePremiumCoinSprite[2].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[2].SetActive(false);
				upgradePremiumCoinSprite[2].SetActive(true);
			}
			
			if(SingletonManager.Instance.upgradeController.isNextUpgradeNormal(SingletonManager.Instance.Car03Control))	
			{
				upgradeCoinSprite[3].SetActive(true);
				upgradePremiumCoinSprite[3].SetActive(false);
			}
			else
			{
				upgradeCoinSprite[3].SetActive(false);
				upgradePremiumCoinSprite[3].SetActive(true);
			}
			
			// We set the labels
			if(SingletonManager.Instance.Car03Life <8)
			{
				lifeUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car03Life].ToString();
				
			}
			else
			{
				DisableButton(lifeUpgradeButton,lifeUpgrade_Price,0);
			}
			
			if(SingletonManager.Instance.Car03Power <8)
			{
				powerUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car03Power].ToString();
				
			}
			else
			{
				DisableButton(powerUpgradeButton,powerUpgrade_Price,1);
			}
			
			if(SingletonManager.Instance.Car03Fuel <8)
			{
				fuelUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car03Fuel].ToString();
				
			}
			else
			{
				DisableButton(fuelUpgradeButton,fuelUpgrade_Price,2);
			}
			
			if(SingletonManager.Instance.Car03Control <8)
			{
				controlUpgrade_Price.text = SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car03Control].ToString();
				
			}
			else
			{
				DisableButton(controlUpgradeButton,controlUpgrade_Price,3);
			}
			break;
		default:
			Debug.LogWarning("Error al upgradear coche, indexCarSelected Erroneo");
			break;
		}
		// We set the coins on GUI
		SetCoins();
	}

	/// <summary>
	/// If maximum level has been reached disable the button and prize
	/// </summary>
	/// <param name="button">Button</param>
	/// <param name="label">Label</param>
	/// <param name="indexUpgrade">Index upgrade.</param>
	void DisableButton(UIButton button,UILabel label, int indexUpgrade)
	{
		label.text = "---";
		button.enabled = false;
		button.defaultColor = Color.grey;
		upgradeCoinSprite[indexUpgrade].SetActive(false);
		upgradePremiumCoinSprite[indexUpgrade].SetActive(false);
	}

	/// <summary>
	/// Tries to upgrade the life
	/// </summary>
	public void UpgradeLife()
	{
		if(SingletonManager.Instance.indexSelectedCar== 0)	// OJS
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car00Life))
			{
				SingletonManager.Instance.Car00Life++;
				SingletonManager.Instance.SaveData();
			}
		
		}
		else if(SingletonManager.Instance.indexSelectedCar== 1)	// VIKING
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car01Life))
			{
				SingletonManager.Instance.Car01Life++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar== 2)	// PINK
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car02Life))
			{
				SingletonManager.Instance.Car02Life++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar== 3) // BLACK
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car03Life))
			{
				SingletonManager.Instance.Car03Life++;
				SingletonManager.Instance.SaveData();
			}
		}
		
		CheckCarProperties();
	}

	/// <summary>
	/// Tries to upgrade the power
	/// </summary>
	public void UpgradePower()
	{
		if(SingletonManager.Instance.indexSelectedCar== 0)	// OJS
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car00Power))
			{
				SingletonManager.Instance.Car00Power++;
				SingletonManager.Instance.SaveData();
			}			
		}
		else if(SingletonManager.Instance.indexSelectedCar== 1)	// VIKING
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car01Power))
			{
				SingletonManager.Instance.Car01Power++;
				SingletonManager.Instance.SaveData();
			}			
		}
		else if(SingletonManager.Instance.indexSelectedCar== 2)	// PINK
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car02Power))
			{
				SingletonManager.Instance.Car02Power++;
				SingletonManager.Instance.SaveData();
			}			
		}
		else if(SingletonManager.Instance.indexSelectedCar== 3) // BLACK
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car03Power))
			{
				SingletonManager.Instance.Car03Power++;
				SingletonManager.Instance.SaveData();
			}			
		}
		
		CheckCarProperties();
	}

	/// <summary>
	/// Tries to upgrade the fuel
	/// </summary>
	public void UpgradeFuel()
	{
		if(SingletonManager.Instance.indexSelectedCar== 0)	// OJS
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car00Fuel))
			{
				SingletonManager.Instance.Car00Fuel++;
				SingletonManager.Instance.SaveData();
			}		
		}
		else if(SingletonManager.Instance.indexSelectedCar== 1)	// VIKING
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car01Fuel))
			{
				SingletonManager.Instance.Car01Fuel++;
				SingletonManager.Instance.SaveData();
			}			
		}
		else if(SingletonManager.Instance.indexSelectedCar== 2)	// PINK
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car02Fuel))
			{
				SingletonManager.Instance.Car02Fuel++;
				SingletonManager.Instance.SaveData();
			}			
		}
		else if(SingletonManager.Instance.indexSelectedCar== 3) // BLACK
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car03Fuel))
			{
				SingletonManager.Instance.Car03Fuel++;
				SingletonManager.Instance.SaveData();
			}			
		}
		
		CheckCarProperties();
	}

	/// <summary>
	/// Tries to upgrade the control
	/// </summary>
	public void UpgradeControl()
	{
		if(SingletonManager.Instance.indexSelectedCar== 0)	// OJS
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car00Control))
			{
				SingletonManager.Instance.Car00Control++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar== 1)	// VIKING
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car01Control))
			{
				SingletonManager.Instance.Car01Control++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar== 2)	// PINK
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car02Control))
			{
				SingletonManager.Instance.Car02Control++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar== 3) // BLACK
		{
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car03Control))
			{
				SingletonManager.Instance.Car03Control++;
				SingletonManager.Instance.SaveData();
			}
		}
		
		CheckCarProperties();
	}

	/// <summary>
	/// Loads the selected singleplayer level with a fade out
	/// </summary>
	public void LoadSingleplayerLevel()
	{
		ScreenFadeInOut screenFadeInOut = FindObjectOfType<ScreenFadeInOut>();
		
		if(screenFadeInOut==null)
		{
			Debug.LogWarning("No se encuentra el ScreenFadeInOut añadido a la escena");
		}
		else
		{
			screenFadeInOut.FadeOut(SingletonManager.Instance.indexSelectedLevel);
		}
	}

	/// <summary>
	/// Shows the more games content and hides the badge
	/// </summary>
	public void LoadMultiplayerLevel()
	{
		// We show the more games content
		if(AppEventHandler.isiOSorAndroid)
		{
			AlleTro.Bridge.sendContentRequestPlayhaven("more_games",false); 
			MoreGamesBadgeLabel.SetActive(false);
			MoreGamesBadgeSprite.SetActive(false);
			SingletonManager.Instance.ShowingMoreGames = true;
			SingletonManager.Instance.Badge = 0;	
		}
	}

	/// <summary>
	/// Loads the previous scene (Selectlevel).
	/// </summary>
	public void LoadPreviousScene()
	{
		ScreenFadeInOut screenFadeInOut =  FindObjectOfType<ScreenFadeInOut>();

		if(screenFadeInOut==null)
		{
			Debug.LogWarning("No se encuentra el ScreenFadeInOut añadido a la escena");
		}
		else
		{
			screenFadeInOut.FadeOut("SelectLevel");
		}

	}

}
