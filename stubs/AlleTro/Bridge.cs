// Stand-in for AlleTro's native bridge (ads, billing, sign-in, analytics, notifications, Playhaven, mail): no service behind it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlleTro
{
	// Native answers arrive later, as on a device: each answer is queued and raised by the Update of
	// the Bridge component (kept across scenes), at most one frame's worth at a time.
	public class Bridge : MonoBehaviour
	{
		public static event Action<bool, string, string> OnProductConsumed;
		public static event Action<string, string, string, bool> OnTransactionComplete;
		public static event Action<bool> OnRestoreComplete;
		public static event Action<bool> OnBillingConnected;
		public static event Action<bool> OnRetrieveProductFinished;
		public static event Action<bool> OnGameCenterAuth;
		public static event Action<string, string> IncentivizedAdDisplayListenerDelegate;
		public static event Action<string> badgeCountRequestFailedEventPlayhaven;
		public static event Action<string, string> contentRequestFailedEventPlayhaven;
#pragma warning disable 0067, 0414 // never raised: interstitials are skipped, nobody signs in, Playhaven is offline
		public static event Action<string, string> InterstitialAdDisplayListenerDelegate;
		public static event Action OnPlayerDisconnected;
		public static event Action<int> badgeCountRequestSucceededEventPlayhaven;
		public static event Action<string, string> contentDismissedEventPlayhaven;
#pragma warning restore 0067, 0414

		private const string BillingUnavailable = "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE";

		// Whether the store takes payments; only a test sets it, by reflection.
		private static bool paid;

		private static readonly Queue<Action> answers = new Queue<Action>();
		private static readonly HashSet<string> products = new HashSet<string>();
		private static readonly HashSet<string> owned = new HashSet<string>();
		private static bool storeLoaded;

		static Bridge()
		{
			Engine.resetting += Reset;
		}

		private static void Reset()
		{
			answers.Clear();
			products.Clear();
			owned.Clear();
			storeLoaded = false;
			paid = false;
			OnProductConsumed = null;
			OnTransactionComplete = null;
			OnRestoreComplete = null;
			OnBillingConnected = null;
			OnRetrieveProductFinished = null;
			OnGameCenterAuth = null;
			OnPlayerDisconnected = null;
			InterstitialAdDisplayListenerDelegate = null;
			IncentivizedAdDisplayListenerDelegate = null;
			badgeCountRequestSucceededEventPlayhaven = null;
			badgeCountRequestFailedEventPlayhaven = null;
			contentRequestFailedEventPlayhaven = null;
			contentDismissedEventPlayhaven = null;
		}

		// Raises the answers queued before this frame's dispatch began; later ones wait a frame.
		private void Update()
		{
			int count = answers.Count;
			for (int i = 0; i < count && answers.Count > 0; i++)
				answers.Dequeue()();
		}

		private static void Log(string text)
		{
			Debug.Log("[Bridge] " + text);
		}

		// Each answer reads the event when it is raised, so only the subscribers of that moment get it.
		private static void AnswerBillingConnected(bool ok)
		{
			answers.Enqueue(() => { Action<bool> e = OnBillingConnected; if (e != null) e(ok); });
		}

		private static void AnswerRetrieveProductFinished(bool ok)
		{
			answers.Enqueue(() => { Action<bool> e = OnRetrieveProductFinished; if (e != null) e(ok); });
		}

		private static void AnswerTransaction(string state, string id, string error, bool ok)
		{
			answers.Enqueue(() => { Action<string, string, string, bool> e = OnTransactionComplete; if (e != null) e(state, id, error, ok); });
		}

		private static void AnswerConsumed(bool ok, string id, string error)
		{
			answers.Enqueue(() => { Action<bool, string, string> e = OnProductConsumed; if (e != null) e(ok, id, error); });
		}

		private static void AnswerRestore(bool ok)
		{
			answers.Enqueue(() => { Action<bool> e = OnRestoreComplete; if (e != null) e(ok); });
		}

		private static void AnswerIncentivized(string state, string tag)
		{
			answers.Enqueue(() => { Action<string, string> e = IncentivizedAdDisplayListenerDelegate; if (e != null) e(state, tag); });
		}

		// Billing

		public static void addProduct(string productId)
		{
			products.Add(productId);
			Log("product added: " + productId);
		}

		public static void addEventListener(string eventName)
		{
			Log("listening to " + eventName);
		}

		public static void SubscribeInAppPurchases()
		{
			Log("subscribed to in-app purchases");
		}

		public static void loadStore()
		{
			Log(paid ? "store connected" : "store not connected: billing unavailable");
			AnswerBillingConnected(paid);
		}

		public static void RetrieveProducDetails()
		{
			if (paid)
				storeLoaded = true;
			AnswerRetrieveProductFinished(paid);
		}

		public static bool IsStoreLoaded
		{
			get { return paid && storeLoaded; }
		}

		public static bool IsProductPurchased(string productId)
		{
			return paid && owned.Contains(productId);
		}

		// A price for every product the game added, once the store is loaded.
		public static string getProductLocalizedPrice(string productId)
		{
			return IsStoreLoaded && products.Contains(productId) ? "0.99 €" : "";
		}

		public static void buyProduct(string productId)
		{
			Log("buying " + productId);
			if (!paid)
				AnswerTransaction("failed", productId, BillingUnavailable, false);
			else if (!products.Contains(productId))
				AnswerTransaction("failed", productId, "BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE", false);
			else if (owned.Contains(productId))
				AnswerTransaction("failed", productId, "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED", false);
			else
			{
				owned.Add(productId);
				AnswerTransaction("purchased", productId, "", true);
			}
		}

		public static void Consume(string productId)
		{
			Log("consuming " + productId);
			if (!paid)
				AnswerConsumed(false, productId, BillingUnavailable);
			else if (owned.Remove(productId))
				AnswerConsumed(true, productId, "");
			else
				AnswerConsumed(false, productId, "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED");
		}

		public static void restorePurchases()
		{
			Log("restoring purchases");
			AnswerRestore(paid);
		}

		// Sign-in (Google Play games): nobody signs in

		public static bool IsPlayerConnected
		{
			get { return false; }
		}

		public static bool IsConnected
		{
			get { return false; }
		}

		public static void initGameCenterManager()
		{
			Log("sign-in refused: the player is not authenticated");
			answers.Enqueue(() => { Action<bool> e = OnGameCenterAuth; if (e != null) e(false); });
		}

		public static void showLeaderboards()
		{
			Log("no leaderboards: nobody is signed in");
		}

		public static void reportScore(int score, string leaderboardId)
		{
			Log("score " + score + " not reported to " + leaderboardId + ": nobody is signed in");
		}

		public static void UnlockAchievement(string achievementId)
		{
			Log("achievement " + achievementId + " not unlocked: nobody is signed in");
		}

		// Ads (Heyzap)

		public static void startHeyzapAds(string publisherId, string options)
		{
			Log("Heyzap started (" + options + ")");
		}

		public static void setDisplayListenerHeyzapAds(string listener)
		{
			Log("Heyzap display listener: " + listener);
		}

		public static void showHZInterstitialAd(string tag)
		{
			Log("interstitial ad skipped: " + tag);
		}

		// A blank rewarded video, watched to its end.
		public static void showHZIncentivizedAd(string tag)
		{
			Log("rewarded video " + tag + ": a blank ad, watched to its end");
			AnswerIncentivized("show", tag);
			AnswerIncentivized("incentivized_result_complete", tag);
			AnswerIncentivized("hide", tag);
		}

		// Playhaven: offline

		public static void initPlayhaven(string token, string secret)
		{
			Log("Playhaven offline");
		}

		public static void requestAppOpenPlayhaven()
		{
		}

		public static void SubscribeDelegatesPlayhaven()
		{
		}

		public static void UnsubscribeDelegatesPlayhaven()
		{
		}

		public static void sendContentRequestPlayhaven(string placement, bool showsOverlayImmediately)
		{
			Log("Playhaven content " + placement + ": offline");
			answers.Enqueue(() => { Action<string, string> e = contentRequestFailedEventPlayhaven; if (e != null) e(placement, "offline"); });
		}

		public static void getContentBadgeNumberPlayhaven(string placement)
		{
			Log("Playhaven badge " + placement + ": offline");
			answers.Enqueue(() => { Action<string> e = badgeCountRequestFailedEventPlayhaven; if (e != null) e("offline"); });
		}

		// Notifications

		public static void RequestNotificationPermissions()
		{
			Log("notification permissions requested");
		}

		public static void CancelAllLocalNotifications()
		{
			Log("local notifications cancelled");
		}

		public static void ApplicationIconBadgeNumber(int number)
		{
			Log("icon badge set to " + number);
		}

		public static void ScheduleNotification(int seconds, string text, bool sound, int badge)
		{
			Log("notification scheduled in " + seconds + " s: " + text);
		}

		// Mail, screen and native message

		public static void sendMail(string subject, string address)
		{
			Log("mail to " + address + ": " + subject);
		}

		public static void EnableImmersiveMode()
		{
			Log("immersive mode on");
		}

		public static void showMessage(string title, string text)
		{
			Log("message \"" + title + "\": " + text);
		}

		// Google Analytics (called on the Bridge component)

		public void startSessionGoogleAnalytics()
		{
			Log("analytics session started");
		}

		public void logScreenGoogleAnalytics(string screen)
		{
			Log("analytics screen: " + screen);
		}

		public void logEventGoogleAnalytics(string category, string action)
		{
			Log("analytics event: " + category + " / " + action);
		}
	}
}
