/*
 * Manages the shop's coin packs, premium coin packs, coin doubler and free coins. Start registers
 * the component with SingletonManager and fills the shop price labels. On iOS or Android, each Buy
 * method only starts a store purchase or ad through the bridge. On other platforms it calls the
 * matching Purchase or Grant method at once. Those methods change the totals in SingletonManager,
 * save, play the purchase sound and ask GUISceneController to refresh the coin display.
 */
using UnityEngine;

public class CoinPurchasesManager : MonoBehaviour {
	public ItemPurchase[] coins;
	public ItemPurchase[] premiumCoins;
	public ItemPurchase X2;
	public int freeCoins;
	public AudioClip purchaseSound;
	public GameObject GUISceneController;

	void Start() {
		// Registering before pricing lets other code reach this manager through the singleton as
		// soon as Start runs.
		SingletonManager.Instance.coinsPurchasesManager = this;
		SetPrices();
	}

	/// <summary>
	/// The label arrays are matched to the product ID arrays by index, so coins[i] and
	/// premiumCoins[i] must line up with the i-th ID. Each array can hold at most three entries, or
	/// the lookup runs past the end of the ID array.
	/// </summary>
	public void SetPrices() {
		if(AppEventHandler.isiOSorAndroid) {
			if(AlleTro.Bridge.IsStoreLoaded) {
				string[] productIDs = new string[3];
                
				productIDs[0] = "com.alletro.stunttruck.stackofcoins";
				productIDs[1] = "com.alletro.stunttruck.pileofcoins";
				productIDs[2] = "com.alletro.stunttruck.vaultofcoins";

				for(int i=0; i<coins.Length; i++) {
					coins[i].priceLabel.text = AlleTro.Bridge.getProductLocalizedPrice(productIDs[i]);
					coins[i].numItemsLabel.text = coins[i].numItems.ToString();
				}

				string[] premiumProductIDs = new string[3];

				premiumProductIDs[0] = "com.alletro.stunttruck.bunchofnuts";
				premiumProductIDs[1] = "com.alletro.stunttruck.heapofnuts";
				premiumProductIDs[2] = "com.alletro.stunttruck.crateofnuts";
                
				for(int i=0; i<premiumCoins.Length; i++) {
					premiumCoins[i].priceLabel.text = AlleTro.Bridge.getProductLocalizedPrice(premiumProductIDs[i]);
					premiumCoins[i].numItemsLabel.text = premiumCoins[i].numItems.ToString();
				}
			} else {
				for(int i=0; i<coins.Length; i++) {
					coins[i].priceLabel.text = "BUY";
					coins[i].numItemsLabel.text = coins[i].numItems.ToString();	
				}

				for(int i=0; i<premiumCoins.Length; i++) {
					premiumCoins[i].priceLabel.text = "BUY";
					premiumCoins[i].numItemsLabel.text = premiumCoins[i].numItems.ToString();	
				}

				AlleTro.Bridge.loadStore();
			}
		} else {
			// The X2 label is set only on this non-mobile branch. On iOS and Android this method
			// never writes it.
			X2.priceLabel.text = X2.price.ToString() + "€";
			
			for(int i=0; i<coins.Length; i++) {
				coins[i].priceLabel.text = coins[i].price.ToString() + "€";
				coins[i].numItemsLabel.text = coins[i].numItems.ToString();	
			}

			for(int i=0; i<premiumCoins.Length; i++) {
				premiumCoins[i].priceLabel.text = premiumCoins[i].price.ToString() + "€";
				premiumCoins[i].numItemsLabel.text = premiumCoins[i].numItems.ToString();	
			}
		}
	}

	/// <summary>
	/// On mobile, this marks the player as buying and leaves the grant to whatever handles the
	/// store result. Elsewhere the doubler is granted immediately.
	/// </summary>
	public void BuyX2Coins() {
		if(AppEventHandler.isiOSorAndroid) {
			SingletonManager.Instance.PlayerBuying = true;

			AlleTro.Bridge.buyProduct("com.alletro.stunttruck.doublecoins");
		} else {
			PurchaseX2Coins();
		}
	}

	public void PurchaseX2Coins() {
			// The multiplier is raised only from 1, so repeated calls cannot push it past 2. For
			// example, 1 becomes 2, and a second call leaves it at 2.
			if(SingletonManager.Instance.X2Multiplier == 1) {
				SingletonManager.Instance.X2Multiplier++;
			}

			SingletonManager.Instance.SaveData();
			
			PlayPurchaseSound();

			// DISABLE BUTTON AND TEXT CHANGE
			if(SingletonManager.Instance.upgradeManager) {
				SingletonManager.Instance.upgradeManager.x2_Button.enabled = false;
				SingletonManager.Instance.upgradeManager.x2_Button.defaultColor = Color.grey;
				SingletonManager.Instance.upgradeManager.x2_Price.text = "DONE!";
			}
	}

	/// <summary>
	/// Resets the multiplier to 1 and saves it, so the doubler can be bought again.
	/// </summary>
	public void RefundX2Coins() {
		SingletonManager.Instance.X2Multiplier = 1;

		SingletonManager.Instance.SaveData();
	}

	public void PurchaseFreeCoins() {
		if(AppEventHandler.isiOSorAndroid) {
			// Mobile players get free coins through an incentivized ad placement named
			// "free-coins" instead of an instant grant.
			AlleTro.Bridge.showHZIncentivizedAd("free-coins");
		} else {
			GrantFreeCoins();
		}
	}
	
	public void GrantFreeCoins() {
		// Adds the configured freeCoins amount to the coin total, then saves before any feedback
		// is given.
		SingletonManager.Instance.CoinsEarned += freeCoins;
		
		SingletonManager.Instance.SaveData();
		PlayPurchaseSound();
		
		// SendMessage calls every method named SetCoins on that object's components, so the shown
		// balance picks up the new total.
		GUISceneController.SendMessage("SetCoins");
	}

	public void BuyFirstPackCoins() {
		if(AppEventHandler.isiOSorAndroid) {
			SingletonManager.Instance.PlayerBuying = true;

			AlleTro.Bridge.buyProduct("com.alletro.stunttruck.stackofcoins");
		} else {
			PurchaseFirstPackCoins();
		}
	}
	
	public void PurchaseFirstPackCoins() {
		// The amount comes from the first pack's numItems, the same value its label displays.
		SingletonManager.Instance.CoinsEarned += coins[0].numItems;
		
		SingletonManager.Instance.SaveData();
		PlayPurchaseSound();
		
		GUISceneController.SendMessage("SetCoins");
	}

	public void BuySecondPackCoins() {
		if(AppEventHandler.isiOSorAndroid) {
			SingletonManager.Instance.PlayerBuying = true;

			AlleTro.Bridge.buyProduct("com.alletro.stunttruck.pileofcoins");
		} else {
			PurchaseSecondPackCoins();
		}
	}
	
	public void PurchaseSecondPackCoins() {
		// Uses the second pack's numItems; it saves, plays the sound and refreshes the display in
		// the same order as the first pack.
		SingletonManager.Instance.CoinsEarned += coins[1].numItems;
		
		SingletonManager.Instance.SaveData();
		PlayPurchaseSound();
		
		GUISceneController.SendMessage("SetCoins");
	}

	public void BuyThirdPackCoins() {
		if(AppEventHandler.isiOSorAndroid) {
			SingletonManager.Instance.PlayerBuying = true;

			AlleTro.Bridge.buyProduct("com.alletro.stunttruck.vaultofcoins");
		} else {
			PurchaseThirdPackCoins();
		}
	}
	
	public void PurchaseThirdPackCoins() {
		SingletonManager.Instance.CoinsEarned += coins[2].numItems;
		
		SingletonManager.Instance.SaveData();
		PlayPurchaseSound();
		
		GUISceneController.SendMessage("SetCoins");
	}

	public void BuyFirstPackPremiumCoins() {
		if(AppEventHandler.isiOSorAndroid) {
			SingletonManager.Instance.PlayerBuying = true;

			AlleTro.Bridge.buyProduct("com.alletro.stunttruck.bunchofnuts");
		} else {
			PurchaseFirstPackPremiumCoins();
		}
	}
	
	public void PurchaseFirstPackPremiumCoins() {
		// Premium packs add to PremiumCoinsEarned, a total kept apart from CoinsEarned.
		SingletonManager.Instance.PremiumCoinsEarned += premiumCoins[0].numItems;
		
		SingletonManager.Instance.SaveData();
		PlayPurchaseSound();
		
		GUISceneController.SendMessage("SetCoins");
	}

	public void BuySecondPackPremiumCoins() {
		if(AppEventHandler.isiOSorAndroid) {
			SingletonManager.Instance.PlayerBuying = true;

			AlleTro.Bridge.buyProduct("com.alletro.stunttruck.heapofnuts");
		} else {
			PurchaseSecondPackPremiumCoins();
		}
	}
	
	public void PurchaseSecondPackPremiumCoins() {
		SingletonManager.Instance.PremiumCoinsEarned += premiumCoins[1].numItems;
		
		SingletonManager.Instance.SaveData();
		PlayPurchaseSound();
		
		GUISceneController.SendMessage("SetCoins");
	}

	public void BuyThirdPackPremiumCoins() {
		if(AppEventHandler.isiOSorAndroid) {
			SingletonManager.Instance.PlayerBuying = true;

			AlleTro.Bridge.buyProduct("com.alletro.stunttruck.crateofnuts");
		} else {
			PurchaseThirdPackPremiumCoins();
		}
	}
	
	public void PurchaseThirdPackPremiumCoins() {
		SingletonManager.Instance.PremiumCoinsEarned += premiumCoins[2].numItems;
		
		SingletonManager.Instance.SaveData();
		PlayPurchaseSound();
		
		GUISceneController.SendMessage("SetCoins");
	}

	void PlayPurchaseSound() {
		// Every grant path plays the same clip at the world origin through the shared audio
		// manager.
		SingletonManager.Instance.audioManager.Play(purchaseSound, Vector3.zero, false);
	}
}
