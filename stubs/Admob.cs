// Stand-in for the Admob ad plug-in: it shows no ads; it logs each call and keeps whether a
// banner is up and how many interstitials were shown.
using UnityEngine;

public class Admob : MonoBehaviour {
	public bool bannerUp;
	public int interstitialsShown;

	public void RequestInterstitial(){
		Debug.Log ("Admob: interstitial requested");
	}

	public void RequestBanner(bool top){
		Debug.Log ("Admob: banner requested at the " + (top ? "top" : "bottom"));
	}

	public void ShowBanner(){
		bannerUp = true;
		Debug.Log ("Admob: banner shown");
	}

	public void HideBanner(){
		bannerUp = false;
		Debug.Log ("Admob: banner hidden");
	}

	public void DestroyBanner(){
		bannerUp = false;
		Debug.Log ("Admob: banner destroyed");
	}

	public void ShowInterstitial(){
		interstitialsShown++;
		Debug.Log ("Admob: interstitial shown");
	}
}
