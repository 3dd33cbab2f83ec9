/*
 * Gates the start of the game behind a waiting period: OnGUI opens the gate at once off Android or
 * in non-release builds, and in a release build waits for loadLevel to find and load the main OBB
 * file. Once the gate is open and the timer from Start has passed, or a key cuts it short, it
 * patches data, starts the license check and destroys itself. A failed load or license check shows
 * a dialog that quits the app.
 */
using UnityEngine;
using System.Collections;
using CodeStage;
using CodeStage.AntiCheat.ObscuredTypes;

public class DownloadObb : MonoBehaviour 
{
	private string expPath;

	// Wait a few seconds and run the next level.
	ObscuredBool alreadyLogged = false;
	string nextScene = "Stage0";
	ObscuredBool exit = false;
	ObscuredBool loadStarted = false;
	ObscuredFloat timer = 0f;
	public float waitDelayTime = 8.0f;
	private ObscuredBool RunOK = false;

	ObscuredString logtxt;

	public GameObject theOne;
	public GameObject splashScreen;
	public GameObject gameUI;

	public shooterRoot shrt;

	public ObscuredBool RealBuild = false;

	void log(string t) 
	{
		logtxt += t + "\n";
		print("MYLOG " + t);
	}
	
	void Start() 
	{
		// With the default 8 s delay, a Start at time 2 holds the launch until time 10.
		timer = Time.time + waitDelayTime;
		exit = false;
		loadStarted = false;
	}

	void OnGUI() 
	{
		if (exit) 
		{
			if (Input.anyKeyDown) 
			{
				// Any key press pulls the deadline to now, skipping the rest of the wait.
				timer = Time.time;
			}
			
			// loadStarted keeps the launch from running twice before Destroy takes effect.
			if (Time.time >= timer && !loadStarted&& RunOK == true) 
			{
				shrt.PatchData();
				shrt.StartCheckLicense();

				loadStarted = true;
				Destroy(gameObject);
			}
		}
		else
		{
			if(Application.platform != RuntimePlatform.Android)
			{
				GUI.Label(new Rect(10, 10, Screen.width-10, 20), "Use GooglePlayDownloader only on Android device!");
				exit = true;
				RunOK = true;
			}
			else
			{
				if(RealBuild == true)
				{
					return;
				}
				else
				{
					exit = true;
					RunOK = true;
				}

			}
		}
	}
	
	protected IEnumerator loadLevel() {
		string mainPath;
		// Polls every half second until the downloader reports a path.
		do{ // Wait for Valid File
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			
			//검증해야 할 기본 URI를 가져온다.
			log("waiting mainPath " + mainPath);
		}while(mainPath==null);
		
		string uri = "file://" + mainPath;
		log("downloading " + uri);

		WWW www = WWW.LoadFromCacheOrDownload(uri,0);
		
		//기본 리소스를 다운로드한다.
		yield return www;
		
		// Make sure the OBB file was downloaded properly before accessing it:
		if (www.error != null) {
			string[] strs = GameObject.Find("TextDatas/MainText").GetComponent<StringStore_Google>().strings();

			AndroidMessage Toast = AndroidMessage.Create("License Failed", strs[66], strs[57]);  
			Toast.OnComplete += QuitGame;
		} else {
			exit = true;
			RunOK = true;
		}
		www.Dispose();
	}

	private void LicenseRequestResult(AN_LicenseRequestResult result) {
		
		if(result != AN_LicenseRequestResult.LICENSED) {
			exit = false;

			AndroidMessage Toast = AndroidMessage.Create("App License Failed", "App License Check Failed: Please check your network connection", "OK");  
			Toast.OnComplete += QuitGame;
		}
	}

	private void QuitGame()
	{
		Application.Quit();
	}
   
}
