// Stand-in for the Admob ad plug-in, an ad service that is not rebuilt here: each call only logs.
using UnityEngine;

public class Admob
{
	public static readonly Admob Instance = new Admob ();

	public void RequestInterstitial ()
	{
		Debug.Log ("Admob: interstitial requested");
	}

	public void ShowInterstitial ()
	{
		Debug.Log ("Admob: interstitial shown");
	}
}
