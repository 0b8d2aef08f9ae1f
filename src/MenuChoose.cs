/*
 * Runs the plane selection screen. It reads the chosen plane index, the per-plane prices, the coin
 * balance and the ad flag from PlayerPrefs. It keeps the selected plane at the camera focus and
 * slides the old and new planes between the two side points when the player steps left or right.
 * Buying a plane spends coins and sets its price to zero, and a zero price is what counts as owned
 * and shows Play instead of Buy. Coin packs and ad removal go through Billing.Purchase, and ads go
 * through Admob while noAds is false. Play and Back load the "main" or "menu" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuChoose : MonoBehaviour {

	public GameObject backChoose, backMoreCoin, loading;
	public GameObject[] planes;
	public Transform[] points;
	public Text txtCoin;
	public GameObject btBuy, btPlay, btLeft, btRight;
	public Text txtPrice;
	public Camera mainCamera;
	public AudioSource audioSource;
	public AudioClip sndButton;
	public GameObject[] btNoAds;

	private Color txtCoinColor = new Color (47f/255f, 47f/255f, 47f/255f);

	/// <summary>
	/// focus is where the selected plane rests, toGo is where the outgoing plane glides to, and
	/// cameraVec becomes the unit direction from the plane to the camera.
	/// </summary>
	private Vector3 focus, toGo, cameraVec;
	private int position, positionOld, myCoins;
	/// <summary>
	/// Indexed by plane position; a price of 0 means the plane is owned or free, and loadData
	/// replaces these defaults with saved values.
	/// </summary>
	private int[] planePrice = { 0, 0, 400, 1000, 2000 };
	/// <summary>
	/// Coins per pack, one entry for each buy button of the coin panel.
	/// </summary>
	private int[] coinPack = { 500, 1200, 3000 };
	/// <summary>
	/// distance eases toward distanceTarget every fixed step, and distanceTarget is a multiple of
	/// distanceBase, the camera's starting distance.
	/// </summary>
	private float distanceBase, distance, distanceTarget;
	private bool noAds;

	private Admob admob;
	private PlayServices playServices;

	// Use this for initialization
	void Start () {
		backChoose.SetActive (true);
		backMoreCoin.SetActive (false);
		loading.SetActive (false);

		loadData ();
		// Captured before moveOut parks the planes far away, so focus keeps plane 0's scene
		// position.
		focus = new Vector3 (planes [0].transform.position.x, planes [0].transform.position.y, planes [0].transform.position.z);

		// Also taken before moveOut, so the camera offset reflects the scene layout.
		cameraVec = mainCamera.transform.position - planes[0].transform.position;
		distanceBase = cameraVec.magnitude;
		distanceTarget = distance = distanceBase;
		cameraVec.Normalize();

		moveOut ();
		planes [0].transform.position = points [0].position;
		planes [positionOld].transform.position = points [0].position;
		toGo = points [0].position;
		planes [position].transform.position = focus;

		txtCoin.text = myCoins.ToString ();
		updateGui (true);

		// PlayServices and Admob are both looked up on the object named "Admob".
		playServices = GameObject.Find ("Admob").GetComponent<PlayServices>();

		if (!noAds) {
			admob = GameObject.Find ("Admob").GetComponent<Admob> ();
			// Without an Admob component, ads are off for this session only, because the flag is
			// not saved.
			if (admob == null) {
				noAds = true;
				return;
			}

			admob.RequestInterstitial ();
			showAdBannerBottom ();
		}
	}

	private void loadData(){
		position = PlayerPrefs.GetInt ("planeId", 0);

		// A stored index outside the planes array falls back to plane 0.
		if (position < 0 || position >= planes.Length) {
			position = 0;
		}
		// positionOld only has to differ from position, so that FixedUpdate animates two different
		// planes.
		if (position == 0) {
			positionOld = 1;
		} else {
			positionOld = 0;
		}

		for (int n = 0; n < planePrice.Length; n++) {
			planePrice[n] = PlayerPrefs.GetInt ("planePrice"+n.ToString(), planePrice[n]);
		}

		// A first run starts with 100 coins, and a negative saved balance is read as 0.
		myCoins = PlayerPrefs.GetInt ("myCoins", 100);
		if (myCoins < 0){
			myCoins = 0;
		}

		// Ads are off only when the stored value equals Config.NO_ADS_CODE.
		noAds = (PlayerPrefs.GetInt ("NoAds", 0) == Config.NO_ADS_CODE);
		updateAdsButton ();
	}

	private void savePos(){
		PlayerPrefs.SetInt ("planeId", position);
	}

	private void saveData(){
		for (int n = 0; n < planePrice.Length; n++) {
			PlayerPrefs.SetInt ("planePrice"+n.ToString(), planePrice[n]);
		}

		PlayerPrefs.SetInt ("myCoins", myCoins);
	}

	void FixedUpdate () {
		// Each fixed step closes 20% of the remaining gap, so a plane eases in and slows as it
		// arrives.
		planes[position].transform.position = Vector3.Lerp (planes[position].transform.position, focus, 0.2f);
		planes[positionOld].transform.position = Vector3.Lerp (planes[positionOld].transform.position, toGo, 0.2f);
		distance = Mathf.Lerp (distance, distanceTarget, 0.9f * Time.deltaTime);

		mainCamera.transform.position = focus + cameraVec * distance;
	}

	public void OnClickMove(bool left){
		int po = position;
		if (left) {
			po--;
		} else {
			po++;
		}
		// Steps are clamped to the ends; at plane 0, pressing left gives po 0 == position, so it
		// returns silently.
		if (po < 0) 				{ po = 0; }
		if (po >= planes.Length) 	{ po = planes.Length - 1; }
		if (position == po) {
			return;
		}

		audioSource.PlayOneShot (sndButton, 1f);
		positionOld = position;
		position = po;

		// Moving right, the new plane enters from points[1] while the old one leaves toward
		// points[0]; moving left reverses the sides.
		moveOut ();
		planes [positionOld].transform.position = focus;
		if (!left) {
			toGo = points [0].position;
			planes [position].transform.position = points [1].position;
		} else {
			toGo = points [1].position;
			planes [position].transform.position = points [0].position;
		}

		updateGui (false);
	}

	private void updateGui(bool first){
		// Planes 2 and 4 are framed 1.5 times farther away, and all others at the base distance.
		if (position == 2 || position == 4) {
			distanceTarget = distanceBase * 1.5f;
		} else if (position == 3) {
			distanceTarget = distanceBase * 1f;
		} else {
			distanceTarget = distanceBase * 1f;
		}
		btLeft.SetActive (position != 0);
		btRight.SetActive (position != planes.Length-1);

		// The first call shows the button immediately, while later calls wait 0.4 s for the slide.
		StartCoroutine (updateBuyButton (!first));
	}

	private IEnumerator updateBuyButton(bool delay){
		btBuy.SetActive (false);
		btPlay.SetActive (false);
		if (delay) {
			yield return new WaitForSeconds (0.4f);
		}

		// Shows Buy with the price for an unowned plane, or Play for an owned one.
		if (planePrice [position] > 0) {
			txtPrice.text = planePrice [position].ToString ();
			btBuy.SetActive (true);
		} else {
			btPlay.SetActive (true);
		}
		yield break;
	}

	private void moveOut(){
		for (int n = 0; n < planes.Length; n++) {
			// Each plane is parked 3000 units up at its own x, out of the camera's view.
			planes[n].transform.position = new Vector3(100 + n * 100, 3000, 0);
		}
	}

	// ************************ Voltar para menu principal e Buscar mais Coin
	public void OnClickBack(){
		audioSource.PlayOneShot (sndButton, 1f);

		if (!noAds) {
			showAdInterstitial();
		}
		// While the choose panel is showing, Back leaves to the menu; on the coin panel it returns
		// to the choose panel.
		if (backChoose.activeSelf) {
			loading.SetActive(true);

			if (admob != null) {
				admob.DestroyBanner ();
			}
			SceneManager.LoadScene("menu", LoadSceneMode.Single);
		} else {
			backChoose.SetActive (true);
			backMoreCoin.SetActive (false);
		}
	}

	public void OnClickBuy(){
		int price = planePrice [position];
		if (price <= 0) {
			return;
		}

		audioSource.PlayOneShot (sndButton, 1f);

		if (myCoins < price) {
			StartCoroutine (noCredit());
			return;
		}

		// The achievement is reported before the coins are deducted.
		achivmentBuyAPlane();

		myCoins -= price;
		// Setting the price to zero marks the plane owned, and saveData stores every price and the
		// balance.
		planePrice [position] = 0;
		txtCoin.text = myCoins.ToString ();
		saveData ();
		StartCoroutine (updateBuyButton (false));
	}

	private IEnumerator noCredit(){
		// Eleven steps of 0.15 s, with the even steps red, give six red flashes over about 1.65 s
		// before the normal color returns.
		for(int n=0; n<11; n++){
			txtCoin.color = (n % 2 == 0) ? Color.red : txtCoinColor;
			yield return new WaitForSeconds (0.15f);
		}
		txtCoin.color = txtCoinColor;
	}

	// *********************** Começar a jogar
	public void OnClickPlay(){
		// Only an owned plane (price 0) can start the game, and its index is saved first.
		if (planePrice [position] > 0) {
			return;
		}
		audioSource.PlayOneShot (sndButton, 1f);
		savePos ();

		if (!noAds) {
			showAdInterstitial();
		}

		loading.SetActive(true);
		if (admob != null) {
			admob.DestroyBanner ();
		}
		SceneManager.LoadScene("main", LoadSceneMode.Single);
	}

	public void OnMoreCoinClick(){
		audioSource.PlayOneShot (sndButton, 1f);

		backChoose.SetActive (false);
		backMoreCoin.SetActive (true);
	}

	private void updateAdsButton(){
		for (int n = 0; n < btNoAds.Length; n++) {
			btNoAds [n].SetActive (!noAds);
		}
	}

	public void setNoAds(){
		// The code is stored so that loadData restores noAds on the next visit.
		PlayerPrefs.SetInt ("NoAds", Config.NO_ADS_CODE);
		noAds = true;
		updateAdsButton ();

		hideAdBanner ();
	}

	public void addCoins(int value){
		myCoins += value;
		saveData ();

		txtCoin.text = myCoins.ToString ();
	}

	public void OnNoAdsClick(bool fromMoreCoin){
		audioSource.PlayOneShot (sndButton, 1f);
		if (doBuyNoAds ()) {
			setNoAds ();
		}
	}

	public void OnBuyCoinClick(int idx){
		audioSource.PlayOneShot (sndButton, 1f);
		if (doBuyCoin (idx)) {
			addCoins (coinPack [idx]);
		}
	}

	private bool doBuyNoAds(){
		Debug.Log ("estou comprando NoAds");
		// Purchase returns a bool, and the caller grants the item only when it is true; the coin
		// product id is "coins_" plus the button index, for example "coins_1".
		return Billing.Purchase ("no_ads");
	}

	private bool doBuyCoin(int idx){
		Debug.Log ("estou comprando item "+idx);
		return Billing.Purchase ("coins_" + idx);
	}

	// *************************** Admob
	private void hideAdBanner(){
		if (admob != null) {
			admob.HideBanner ();
		}
	}

	private void showAdBannerBottom(){
		if (admob == null) {
			return;
		}
		admob.RequestBanner(false);
		admob.ShowBanner ();
	}

	private void showAdInterstitial(){
		if (admob != null) {
			admob.ShowInterstitial ();
		}
	}

	// Achivments
	private void achivmentBuyAPlane(){
		Debug.Log ("*** Comprou avi novo");
		playServices.unlockAchievement ("YOUR_ACHIEVEMENT_ID");
	}
}
