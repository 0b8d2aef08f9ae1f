/*
 * Checks the choose menu through SceneTest's openMenu and seconds helpers. The tests set
 * PlayerPrefs before opening and then call MenuChoose's click handlers directly. They check the
 * saved keys "planeId", "myCoins", "NoAds" and "planePrice2", along with the Admob banner and
 * interstitial state and Host.scene. They also check what Billing and Social recorded. The last
 * test builds the scene itself and drives sign-in frame by frame.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {

	/// <summary>
	/// Fetches the ad component from the object BuildChoose named "Admob".
	/// </summary>
	private static Admob admob(){
		return GameObject.Find ("Admob").GetComponent<Admob> ();
	}

	/// <summary>
	/// Measures the camera's distance from the origin, where the chosen plane shows.
	/// </summary>
	private static float cameraDistance(MenuChoose menu){
		return Vector3.Distance (menu.mainCamera.transform.position, new Vector3 (0, 0, 0));
	}

	[Fact]
	public void NewPlayerOpensOnPlaneZeroWithCoinsAndAds(){
		MenuChoose menu = openMenu ();

		Assert.Equal (0f, menu.planes [0].transform.position.magnitude);
		// The chosen plane sits at the origin, while plane 2 is parked 3000 units up.
		Assert.Equal (3000f, menu.planes [2].transform.position.y);
		Assert.Equal ("100", menu.txtCoin.text);
		Assert.False (menu.btLeft.activeSelf);
		Assert.True (menu.btPlay.activeSelf);
		Assert.True (admob ().bannerUp);
		Assert.True (menu.btNoAds [0].activeSelf);
	}

	[Fact]
	public void SavedValuesOutOfRangeFallBackAndNoAdsCodeTurnsAdsOff(){
		// Plane 9 does not exist, so plane 0 is shown. -5 coins show as 0. The saved no-ads code
		// turns the banner off and hides the coin panel's no-ads button.
		PlayerPrefs.SetInt ("planeId", 9);
		PlayerPrefs.SetInt ("myCoins", -5);
		PlayerPrefs.SetInt ("NoAds", Config.NO_ADS_CODE);
		MenuChoose menu = openMenu ();

		Assert.Equal (0f, menu.planes [0].transform.position.magnitude);
		Assert.Equal ("0", menu.txtCoin.text);
		Assert.False (admob ().bannerUp);
		Assert.False (menu.btNoAds [1].activeSelf);
	}

	[Fact]
	public void BrowsingShowsThePriceAfterTheSlideAndZoomsOutForPlaneTwo(){
		MenuChoose menu = openMenu ();
		float baseDistance = cameraDistance (menu);
		menu.OnClickMove (false);
		menu.OnClickMove (false);

		// Two right presses reach plane 2. Both buttons stay hidden for 0.3 s and the buy button
		// shows by 0.5 s with price 400. After 3 s more, plane 2 is at the origin and the camera
		// is more than 1.4 times farther out.
		seconds (0.3f);
		Assert.False (menu.btBuy.activeSelf);
		Assert.False (menu.btPlay.activeSelf);
		seconds (0.2f);
		Assert.True (menu.btBuy.activeSelf);
		Assert.Equal ("400", menu.txtPrice.text);
		seconds (3f);
		Assert.Equal (0f, menu.planes [2].transform.position.magnitude, 3);
		Assert.True (cameraDistance (menu) > baseDistance * 1.4f);
	}

	[Fact]
	public void APressAtEitherEndPlaysNoSoundAndMovesNothing(){
		MenuChoose menu = openMenu ();
		// A left press at plane 0 plays no sound. Five right presses from plane 0 play four
		// sounds: four moves reach plane 4, and the fifth does nothing.
		menu.OnClickMove (true);
		Assert.Equal (0, menu.audioSource.oneShots);
		Assert.Equal (0f, menu.planes [0].transform.position.magnitude);

		for (int n = 0; n < 5; n++) {
			menu.OnClickMove (false);
		}
		Assert.Equal (4, menu.audioSource.oneShots);
		Assert.False (menu.btRight.activeSelf);
	}

	[Fact]
	public void BuyingSpendsThePriceForGood(){
		// 500 - 400 leaves 100 coins. A saved price of 0 marks plane 2 as owned, and the purchase
		// reports achievement progress 100.
		PlayerPrefs.SetInt ("planeId", 2);
		PlayerPrefs.SetInt ("myCoins", 500);
		MenuChoose menu = openMenu ();
		menu.OnClickBuy ();

		Assert.Equal ("100", menu.txtCoin.text);
		Assert.Equal (100, PlayerPrefs.GetInt ("myCoins", 0));
		Assert.Equal (0, PlayerPrefs.GetInt ("planePrice2", -1));
		Assert.True (menu.btPlay.activeSelf);
		Assert.Contains ("YOUR_ACHIEVEMENT_ID 100", Social.achievements);
	}

	[Fact]
	public void BuyingWithTooFewCoinsSpendsNothingAndFlashesTheCoins(){
		// Plane 4 costs more than the 100 starting coins. The coins turn red, and "myCoins" is
		// never written, so it still reads the default -1.
		PlayerPrefs.SetInt ("planeId", 4);
		MenuChoose menu = openMenu ();
		menu.OnClickBuy ();

		Assert.Equal ("100", menu.txtCoin.text);
		Assert.Equal (Color.red, menu.txtCoin.color);
		Assert.Equal (-1, PlayerPrefs.GetInt ("myCoins", -1));
		Assert.True (menu.btBuy.activeSelf);
		Assert.Empty (Social.achievements);
	}

	[Fact]
	public void PlayLoadsMainOnlyForAnOwnedPlane(){
		// Plane 2 is not owned, so play loads nothing. Plane 1 is owned by a new player, so play
		// loads main, saves planeId 1, shows one interstitial and hides the banner.
		PlayerPrefs.SetInt ("planeId", 2);
		MenuChoose menu = openMenu ();
		menu.OnClickPlay ();
		Assert.Null (Host.scene);

		menu.OnClickMove (true);
		menu.OnClickPlay ();
		Assert.Equal ("main", Host.scene);
		Assert.Equal (1, PlayerPrefs.GetInt ("planeId", 0));
		Assert.Equal (1, admob ().interstitialsShown);
		Assert.False (admob ().bannerUp);
	}

	[Fact]
	public void BackLeavesTheCoinPanelThenTheMenu(){
		MenuChoose menu = openMenu ();
		menu.OnMoreCoinClick ();
		Assert.True (menu.backMoreCoin.activeSelf);
		Assert.False (menu.backChoose.activeSelf);

		// The first back returns from the coin panel; the second asks for scene "menu".
		menu.OnClickBack ();
		Assert.True (menu.backChoose.activeSelf);
		Assert.Null (Host.scene);
		menu.OnClickBack ();
		Assert.Equal ("menu", Host.scene);
	}

	[Fact]
	public void PurchasesGrantOnlyWhenBillingAnswersPaid(){
		MenuChoose menu = openMenu ();
		// While billing answers unpaid, neither purchase changes anything.
		menu.OnNoAdsClick (false);
		menu.OnBuyCoinClick (1);
		Assert.Equal (0, PlayerPrefs.GetInt ("NoAds", 0));
		Assert.True (admob ().bannerUp);
		Assert.Equal ("100", menu.txtCoin.text);

		Billing.paid = true;
		menu.OnNoAdsClick (true);
		Assert.Equal (Config.NO_ADS_CODE, PlayerPrefs.GetInt ("NoAds", 0));
		Assert.False (menu.btNoAds [0].activeSelf);
		Assert.False (admob ().bannerUp);
		// Coin pack 1 adds 1200, taking 100 to 1300.
		menu.OnBuyCoinClick (1);
		Assert.Equal ("1300", menu.txtCoin.text);
		Assert.Equal (1300, PlayerPrefs.GetInt ("myCoins", 0));
	}

	[Fact]
	public void SignInNeedsPlayGamesActivatedAndShowingWaitsForIt(){
		Scenes.BuildChoose ();
		PlayServices services = GameObject.Find ("Admob").GetComponent<PlayServices> ();
		// Play Games is not yet activated, so the sign-in answered here by Answer fails.
		services.ShowAchievementsUI ();
		Social.localUser.Answer ();
		Assert.Equal ("LogIn Error", services.txtDebug.text);
		Assert.Empty (Social.shown);

		// After a frame, a new sign-in still waits for the next frame's answer. Until then the
		// leaderboard stays hidden.
		Host.Run (1);
		services.ShowLeaderboardUI ();
		Assert.Empty (Social.shown);
		Host.Run (1);
		// Both successful sign-ins append their message, so it appears twice.
		Assert.Equal ("LogIn SucessfullLogIn Sucessfull", services.txtDebug.text);
		Assert.True (Social.localUser.authenticated);
		Assert.Equal (new[] { "scores" }, Social.shown);
	}
}
