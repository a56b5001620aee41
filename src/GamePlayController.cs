/*
 * Drives one run of the player's vehicle. Each frame it converts the shared AppController.speed
 * into a displayed speed and toggles the speed warnings. Trigger and collision callbacks react to
 * tagged objects on the route: entering a marker spawns trains and cars and raises AppController
 * flags, and staying in a stop zone fills a timer that either freezes the vehicle or completes the
 * level. Hitting an object tagged over fails the run. Completion and failure each start a delayed
 * coroutine that shows a banner and then the first ready interstitial. SwitchingCamera chooses
 * between the main and stop cameras; it runs once after Start and again whenever
 * AppController.IsCameraChanger is raised.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;
using admob;
using Heyzap;
using ChartboostSDK;

public class GamePlayController : MonoBehaviour
{
	/// <summary>
	/// Spawn points for Train_ copies, one per marker: dumy1 uses entry 0 and so on, up to dumy6,
	/// which uses entries 5 and 6.
	/// </summary>
	public GameObject[] pozObjArray;
	/// <summary>
	/// Spawn points for the 4WDSUV and Prado copies, used in pairs per marker. For example, dumy2
	/// uses 0 and 1, while dumy3 reverses the order and uses 3 and 2.
	/// </summary>
	public GameObject[] vehicleArray;
	public GameObject[] signalLight; 
	/// <summary>
	/// Shown only while Speed is at least 280, and hidden otherwise.
	/// </summary>
	public GameObject[] destroyObj;
	public GameObject lvlComplete, lvlFail;
	/// <summary>
	/// Scales how fast count grows inside a stop zone, so a larger value shortens the wait.
	/// </summary>
	public float countVal;
	public GameObject mainCamera;
	public GameObject stopCamera;
	public GameObject cam;
	public float Speed;
	public GameObject fountain;
	public Text speedCount;
	public GameObject hand;
	public GameObject speedLimit;
	public GameObject failSound;
	public GameObject stayCircle;
	public GameObject success;
	public GameObject tryAgain;
	/// <summary>
	/// Converts AppController.speed to the displayed speed; with the default 17.3, a speed of 15
	/// displays as 259.
	/// </summary>
	public float move=17.3f;
	int i;
	int spd;
	bool isGoing=false;
	/// <summary>
	/// Guards the failure branch so the blast, the fail ad and GameOver run only on the first over
	/// collision.
	/// </summary>
	bool isBlast=false;
	bool isOver = false;
	GameObject cloneObj;
	/// <summary>
	/// Found by name in Update after a camera change. OnCollisionEnter places the blast at its
	/// pose, so it must be set before an over collision.
	/// </summary>
	GameObject fire;
	GameObject clonefire;
	GameObject car1;
	GameObject car2;
	/// <summary>
	/// Timer shared by the stop and pickStop zones, weighted by elapsed time. OnTriggerExit and
	/// each finished zone reset it to 0.
	/// </summary>
	float count = 0;
	
	/// <summary>
	/// Clears the shared AppController flags left over from a previous run before any trigger can
	/// read them, then waits 0.15 s before choosing the starting camera.
	/// </summary>
	void Start () {
		AppController.speedLimit=false;
		hand.SetActive (false);
		AppController.IsCameraChanger = false;
		AppController.IsOver = false;
		AppController.IsReadyToGo = false;
		speedCount.text=string.Empty+spd;
		success.SetActive (false);
		tryAgain.SetActive (false);
		Invoke ("SwitchingCamera", 0.15f);
	
	}
	
	void Update ()
	{
		// Recomputed every frame from the shared speed. The int cast truncates, so 259.5 shows as
		// 259.
		Speed = AppController.speed*move;
		spd = (int)Speed;
		speedCount.text=string.Empty+spd;
		// The two thresholds overlap: at 260 the hand shows but destroyObj stays hidden, and from
		// 280 both apply.
		if(Speed>=280)
			foreach(GameObject a in destroyObj){
				a.SetActive(true);
			}
		else
			foreach(GameObject a in destroyObj){
				a.SetActive(false);
			}
		if(Speed >= 250)
		{
			hand.SetActive (true);
			// The speed-limit sign needs both a speed of at least 250 and being between the
			// speedLimitIn and speedLimitOut triggers.
			if(AppController.speedLimit){
				speedLimit.SetActive(true);
			}
			else{
				speedLimit.SetActive(false);
			}
		}
		else{
			speedLimit.SetActive(false);
			hand.SetActive(false);
		}
		// Handles a camera change requested through the shared flag, then clears the flag so the
		// switch and the fire lookup happen once per request.
		if(AppController.IsCameraChanger){
			SwitchingCamera ();
			fire = GameObject.Find ("fire");
			AppController.IsCameraChanger=false;
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		// Raises IsMidPoint for Spawner.Update, which swaps the stations and clears the flag. The
		// marker is hidden so it cannot fire twice.
		if (other.gameObject.tag == "midPoint") {
			AppController.IsMidPoint=true;
			other.gameObject.SetActive(false);
			// The extra cam appears at the mid point only for levels below 10, and a destroycam
			// trigger hides it again.
			if(AppController.GoToLevel<10){
				cam.SetActive (true);
			}
		}

		if (other.gameObject.tag == "destroycam") {
			cam.SetActive(false);
			other.gameObject.SetActive(false);
		}
		if (other.gameObject.tag == "speedLimitIn") {
			AppController.speedLimit=true;
		}
		if (other.gameObject.tag == "speedLimitOut") {
			AppController.speedLimit=false;
		}
		// Each dumy marker is hidden once entered, so every spawn below happens at most once per
		// run.
		if (other.gameObject.tag == "dumy1") {
			// Turns every signal off before lighting the single one for this marker.
			foreach(GameObject a in signalLight){
				a.SetActive(false);
			}
			signalLight[0].SetActive(true);
			other.gameObject.SetActive(false);
			AppController.stop = true;
			// Instantiate makes a fresh copy of the loaded prefab, and its pose is then copied
			// from the spawn point.
			cloneObj = Instantiate (Resources.Load ("Train_")) as GameObject;
			cloneObj.transform.position = pozObjArray[0].transform.position;
			cloneObj.transform.rotation = pozObjArray[0].transform.rotation;

			AppController._go = true;
		}
		
		if (other.gameObject.tag == "dumy2") {

			other.gameObject.SetActive (false);
			cloneObj = Instantiate (Resources.Load ("Train_")) as GameObject;
			cloneObj.transform.position = pozObjArray[1].transform.position;
			cloneObj.transform.rotation = pozObjArray[1].transform.rotation;
			car2 = Instantiate(Resources.Load("4WDSUV")) as GameObject;
			car2.transform.position = vehicleArray[0].transform.position;
			car2.transform.rotation = vehicleArray[0].transform.rotation;

			car1 = Instantiate(Resources.Load("Prado")) as GameObject;
			car1.transform.position = vehicleArray[1].transform.position;
			car1.transform.rotation = vehicleArray[1].transform.rotation;

		}
		if (other.gameObject.tag == "dumy3") {
			other.gameObject.SetActive (false);
			fountain.SetActive(false);
			cloneObj = Instantiate (Resources.Load ("Train_")) as GameObject;
			cloneObj.transform.position = pozObjArray[2].transform.position;
			cloneObj.transform.rotation = pozObjArray[2].transform.rotation;
			car2 = Instantiate(Resources.Load("4WDSUV")) as GameObject;
			car2.transform.position = vehicleArray[3].transform.position;
			car2.transform.rotation = vehicleArray[3].transform.rotation;
			
			car1 = Instantiate(Resources.Load("Prado")) as GameObject;
			car1.transform.position = vehicleArray[2].transform.position;
			car1.transform.rotation = vehicleArray[2].transform.rotation;
		}
		if (other.gameObject.tag == "dumy4") {
			foreach(GameObject a in signalLight){
				a.SetActive(false);
			}
			signalLight[2].SetActive(true);
			other.gameObject.SetActive(false);
			AppController.stop = true;
			cloneObj = Instantiate (Resources.Load ("Train_")) as GameObject;
			cloneObj.transform.position = pozObjArray[3].transform.position;
			cloneObj.transform.rotation = pozObjArray[3].transform.rotation;
			AppController._go = true;
		}
		if (other.gameObject.tag == "dumy5") {
			foreach(GameObject a in signalLight){
				a.SetActive(false);
			}
			signalLight[3].SetActive(true);
			other.gameObject.SetActive(false);
			AppController.stop = true;
			cloneObj = Instantiate (Resources.Load ("Train_")) as GameObject;
			cloneObj.transform.position = pozObjArray[4].transform.position;
			cloneObj.transform.rotation = pozObjArray[4].transform.rotation;

			AppController._go = true;
		}
		if (other.gameObject.tag == "dumy6") {
			other.gameObject.SetActive (false);
			cloneObj = Instantiate (Resources.Load ("Train_")) as GameObject;
			cloneObj.transform.position = pozObjArray[5].transform.position;
			cloneObj.transform.rotation = pozObjArray[5].transform.rotation;
			// This marker places two trains; c is local, so only the first train stays in
			// cloneObj.
			GameObject c = Instantiate (Resources.Load ("Train_")) as GameObject;
			c.transform.position = pozObjArray[6].transform.position;
			c.transform.rotation = pozObjArray[6].transform.rotation;
			car2 = Instantiate(Resources.Load("4WDSUV")) as GameObject;
			car2.transform.position = vehicleArray[5].transform.position;
			car2.transform.rotation = vehicleArray[5].transform.rotation;
			
			car1 = Instantiate(Resources.Load("Prado")) as GameObject;
			car1.transform.position = vehicleArray[4].transform.position;
			car1.transform.rotation = vehicleArray[4].transform.rotation;
		}
	}
	
	void OnTriggerStay (Collider other)
	{
		// pickStop is the short wait. On the first step the vehicle is frozen and made kinematic;
		// passing 0.1 only raises StopCamera, hides the circle and hides the marker.
		if (other.gameObject.tag == "pickStop") {
			stayCircle.SetActive(true);
			count += Time.deltaTime * countVal;
			hand.SetActive (false);
			AppController.IsFreez = true;
			gameObject.GetComponent<Rigidbody> ().isKinematic= true;
			if (count > .1f) {
				gameObject.GetComponent<Rigidbody> ().isKinematic =true;
				AppController.StopCamera=true;
				stayCircle.SetActive(false);
				count = 0;

				other.gameObject.SetActive(false);
			}
		}

		// stop completes the level once count passes 1.0. With countVal 1 and 0.02 s per physics
		// step, that takes about 50 steps inside the zone.
		if (other.gameObject.tag == "stop") {
			stayCircle.SetActive(true);
			count += Time.deltaTime * countVal;
			hand.SetActive (false);
			if (count > 1.0f)
			{
                success.SetActive(true);
                // The completion ad is skipped if the run has already failed.
                if (!AppController.IsOver)
                {
                    StartCoroutine(showAd());
                }
                // Unlocks the next level in PlayerPrefs and saves at once; for example, from
                // GoToLevel 3 the key level4 is set to 1.
                i = AppController.GoToLevel+1;
					PlayerPrefs.SetInt("level"+i,1);
					PlayerPrefs.Save();
				gameObject.GetComponent<Rigidbody> ().isKinematic=true;
				 count = 0;

				other.gameObject.SetActive(false);
				AppController.gameEnd = true;
				lvlComplete.SetActive(true);
			}
		}
	}

	void OnTriggerExit(Collider other){
		// Leaving either zone early hides the circle and restarts the timer, so the wait must be
		// one continuous stay.
		if (other.gameObject.tag == "stop" || other.gameObject.tag == "pickStop") {
			stayCircle.SetActive(false);
			count = 0;
		}
	}
		void OnCollisionEnter(Collision col){
		if(col.gameObject.tag=="over"){
			// tryAgain is shown on every over collision, not only the first.
			tryAgain.SetActive (true); 
		if (!isBlast) {
				clonefire= Instantiate(Resources.Load("blast")) as GameObject;
				clonefire.transform.position = fire.transform.position;
				clonefire.transform.rotation = fire.transform.rotation;
				gameObject.GetComponent<Rigidbody>().isKinematic=true;
				// Setting IsOver also keeps showAd from running if a stop zone completes
				// afterwards.
				AppController.IsOver = true;	
				failSound.SetActive (true);
				hand.SetActive (false);	
				col.gameObject.SetActive(false);
                StartCoroutine(showFailAd());
				// GameOver shows the fail panel after 1.5 s, before showFailAd fires at 1.8 s.
				Invoke ("GameOver", 1.5f);
				isBlast = true;
			}
		}
	}
	public void SwitchingCamera ()
	{
		// Looked up by name on each call; GameObject.Find only returns active objects, so stopcam
		// must be active when this runs.
		stopCamera= GameObject.Find("stopcam");
		AppController.StopCamera = false;
		// Once IsReadyToGo holds, isGoing lets the switch to the main camera happen only the first
		// time. Before that, every call shows the stop camera.
		if (AppController.IsReadyToGo) {	
			if (!isGoing) {
				mainCamera.SetActive (true);
				stopCamera.SetActive (false);		
				isGoing = true;
			}
		} else {
			mainCamera.SetActive (false);
			stopCamera.SetActive (true);
		}
	}
	public void GameOver(){
		lvlFail.SetActive (true);
	}


    /// <summary>
    /// Waits one second and shows a medium-rectangle banner. It then shows only the first
    /// interstitial that reports ready, trying Unity Ads, AdMob, Heyzap and Chartboost in that
    /// order. If none is ready, it asks Chartboost to cache one for LevelComplete.
    /// </summary>
    IEnumerator showAd()
    {

        yield return new WaitForSeconds(1.0f);

        Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.MIDDLE_LEFT, 0, "defaultBanner");
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
            // Requests the next AdMob interstitial right after showing one, so a later call can
            // find it ready.
            Admob.Instance().loadInterstitial();
        }

        else if(HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.fetch();
            HZInterstitialAd.show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.LevelComplete))
        {
            Chartboost.showInterstitial(CBLocation.LevelComplete);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.LevelComplete);
        }
        
    }

    /// <summary>
    /// Uses the same fallback chain as showAd, but waits 1.8 s, tries Heyzap first and uses the
    /// GameOver location for Chartboost.
    /// </summary>
    IEnumerator showFailAd()
    {

        yield return new WaitForSeconds(1.8f);

        Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.MIDDLE_LEFT, 0, "defaultBanner");
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.fetch();
            HZInterstitialAd.show();
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
            Admob.Instance().loadInterstitial();
        }

        else if (Chartboost.hasInterstitial(CBLocation.GameOver))
        {
            Chartboost.showInterstitial(CBLocation.GameOver);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.GameOver);
        }


    }
}
