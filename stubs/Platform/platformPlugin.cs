// Stand-in of the platform plugin that sat on the gameManager object: Google Play Games sign-in,
// leaderboard and achievements, and the ad network. Those services are not rebuilt: sign-in,
// scores and achievements are logged, every ad is ready and counts as watched to the end, and
// nothing is ever bought. The store's new-version notice and the maker's self-promotion image
// come from settings: BANACAT_NEW_VERSION (any value) and BANACAT_SELF_AD (the image's address).
using System;
using UnityEngine;

public class platformPlugin : MonoBehaviour
{
	gameManager gameMgr;

	public void Awake() { gameMgr = GetComponent<gameManager>(); }

	public void Start()
	{
		if (Environment.GetEnvironmentVariable("BANACAT_NEW_VERSION") != null) gameMgr.newVersion();
		string selfAd = Environment.GetEnvironmentVariable("BANACAT_SELF_AD");
		if (!string.IsNullOrEmpty(selfAd)) gameMgr.setSelfAd(selfAd);
	}

	public void login() => Debug.Log("[platform] login");
	public void postScore(int score) => Debug.Log("[platform] postScore " + score);
	public void unlockAchievement(string id) => Debug.Log("[platform] unlockAchievement " + id);
	public void bannerShow() => Debug.Log("[platform] bannerShow");
	public void bannerHide() => Debug.Log("[platform] bannerHide");

	public void adIsReady() => gameMgr.uiMgr.activeAdBtn(true);
	public void magnetAdIsReady() => gameMgr.uiMgr.activeMagnetAdBtn(true);
	public void lifeAdIsReady() => gameMgr.playMgr.lifeAdIsReady(true);

	// The score screen's ad: 2,500 coins.
	public void showAd() { Debug.Log("[platform] ad watched"); gameMgr.rewardCoin(); }
	// The magnet window's ad: the magnet for one run.
	public void showMagnetAd() { Debug.Log("[platform] ad watched"); gameMgr.rewardMagnet(); }
	// The continue window's ad: the run goes on.
	public void showLifeAd() { Debug.Log("[platform] ad watched"); gameMgr.playMgr.lifeAdWatched(1); }
}
