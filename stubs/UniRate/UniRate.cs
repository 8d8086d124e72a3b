// Stand-in for the UniRate plug-in (asks the player to rate the app in the store): there is no network or store here.
using UnityEngine;

public class UniRate
{
	public static readonly UniRate Instance = new UniRate();

	// The real plug-in opens the store page when the network is up; here the store can't be reached.
	public void RateIfNetworkAvailable()
	{
		Debug.Log("[UniRate] no network here: can't reach the store to rate the app");
	}
}
