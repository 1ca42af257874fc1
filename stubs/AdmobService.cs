// Stands in for the ad service: it shows no ad, it only logs and counts the interstitials asked for.
using UnityEngine;

public class AdmobService : MonoBehaviour {

	public int interstitials;

	public void ShowInterstitial () {
		interstitials++;
		Debug.Log ("Interstitial asked for");
	}
}
