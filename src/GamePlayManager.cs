/*
 * Runs one train level: Start shows the level and start position picked by the saved "Level"
 * preference and moves the VR viewer and UI onto that train. Each frame it copies the CR slider
 * into static CrValue, picks a brake or engine clip from the shared static brake and SpeedValue,
 * and polls the static flags set by CollDetection and FinishPoint. A collision leads to the fail
 * path and a finish pass to the completion path, both delayed with Invoke and guarded by
 * LevelComplete, and each ends in Restart loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AirpushSDK;

public class GamePlayManager : MonoBehaviour {
	public int LevelToLoad;
	public float speedValueChecking;
	public AudioClip brakeSound;
	public AudioClip engineSound;
	AudioSource aud;
	public Slider CR;
	/// <summary>
	/// Copied from the CR slider every frame so other scripts can read it.
	/// </summary>
	public static float CrValue;
	/// <summary>
	/// Only read here, to choose between engine and brake sound.
	/// </summary>
	public static float SpeedValue = 0.5f;
	public static bool brake;
	public GameObject PauseDialogue;
	public GameObject GameOverDialogue;
	public GameObject MissionCompDialogue;
	public GameObject MLCSDialogue;
	public GameObject QuitDialogue;
	public GameObject GvrViewerMain;
	public GameObject UI;
	public GameObject Controls;
	public float timeLevel;
	public GameObject[] Levels;
	public GameObject[] PlayerPos;
	public float[] timers;
	private float timerPercent;
	/// <summary>
	/// Set once a level ends either way, so later collisions or finish passes are ignored.
	/// </summary>
	private bool LevelComplete;
	private bool gameOver;
	private bool pauseB;
	public static int LCUH;
	public static int LFUH;
	void Awake()
	{
		// Time stays frozen until Start sets it back to 1.
		Time.timeScale = 0f;
	}
	void Start () {
		QuitDialogue.SetActive (false);
		MainMenuManager.showAdDelayBool = true;
		Time.timeScale = 1f;

		aud = GetComponent<AudioSource> ();


			if (PlayerPrefs.GetInt ("sound", 1) == 1) {
				AudioListener.volume = 1f;
			}
		
		FinishPoint.colPass = false;
		CollDetection.colOver = false;
		brake = false;
		gameOver = false;
		pauseB = false;

		// Saved levels count from 1 while the arrays count from 0, so level 1 uses index 0.
		Levels [(PlayerPrefs.GetInt ("Level", 1)-1)].SetActive (true);
		PlayerPos [(PlayerPrefs.GetInt ("Level", 1)-1)].SetActive (true);
		// The chosen position must hold a TrainHS_eng child with PlayerPosition and CanvasPosition
		// children.
		GameObject playerPos = PlayerPos [(PlayerPrefs.GetInt ("Level", 1)-1)].transform.Find ("TrainHS_eng").transform.Find ("PlayerPosition").gameObject;
		GameObject canvasPos = PlayerPos [(PlayerPrefs.GetInt ("Level", 1)-1)].transform.Find ("TrainHS_eng").transform.Find ("CanvasPosition").gameObject;
		// Sharing the markers' parent makes the viewer and UI move with the train.
		GvrViewerMain.transform.parent = playerPos.transform.parent;
		GvrViewerMain.transform.position = playerPos.transform.position;
		GvrViewerMain.transform.rotation = playerPos.transform.rotation;
		UI.transform.parent = canvasPos.transform.parent;
		UI.transform.position = canvasPos.transform.position;
		UI.transform.rotation = canvasPos.transform.rotation;
		UI.transform.localScale = canvasPos.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Time.timeScale = 0f;
			QuitDialogue.SetActive (true);
		}
		CrValue = CR.value;
	
		// Below speed 3 or with the brake held, the brake clip plays once; a playing startSound
		// clip is not replaced.
		if (brake || SpeedValue < 3f){
		
			if (aud.clip.name != "startSound" && aud.clip != brakeSound) {
				aud.clip = brakeSound;
				aud.loop = false;
				aud.Play ();
			}
		} else if (SpeedValue > 0f) {
			// The engine clip loops and restarts only when switching from another clip.
			if (aud.clip != engineSound) {
				aud.loop = true;
				aud.clip = engineSound;
				aud.Play ();
			}
		} else {
			if (aud.clip.name != "startSound" && aud.clip != brakeSound) {
				aud.clip = brakeSound;
				aud.loop = false;
				aud.Play ();
			}
		}
		speedValueChecking = SpeedValue;

		if(Input.GetKeyDown(KeyCode.Escape) && gameOver){
			PauseFunc ();
		}
		// LevelComplete is set at once so the fail Invoke is queued a single time.
		if (CollDetection.colOver && !LevelComplete) {
			LevelComplete = true;
			Controls.SetActive (false);
			Invoke ("LevelFailM", 0.5f);
		}
		if (FinishPoint.colPass && !LevelComplete) {
			// Clearing colPass queues one LevelCompleteM per pass; that method rechecks
			// LevelComplete because a collision may arrive during the one-second delay.
			FinishPoint.colPass = false;
			Invoke ("LevelCompleteM", 1f);
		}
	}
	void LevelCompleteM(){
		print ("LeveCompleteM was called");
		if (!LevelComplete) {
			print ("Conditino true");
			LevelComplete = true;
			Controls.SetActive (false);
			if (PlayerPrefs.GetInt ("sound", 1) == 1) {
				AudioListener.volume = 0f;
			}
			// Past level 13 the final dialogue shows and no Next is scheduled.
			if (PlayerPrefs.GetInt ("Level", 1) > 13) {
				MLCSDialogue.SetActive (true);
			}else{
				MissionCompDialogue.SetActive (true);
				Invoke ("Next", 5f);
			}
			// Unlocks a level only when playing the highest unlocked one, e.g. Level 3 with
			// LevelComp 3 sets LevelComp to 4; replaying older levels leaves it unchanged.
			if (PlayerPrefs.GetInt ("Level", 1) == PlayerPrefs.GetInt ("LevelComp", 1)){
				PlayerPrefs.SetInt ("LevelComp", PlayerPrefs.GetInt ("LevelComp", 1) + 1);
				PlayerPrefs.Save ();
			}
		}
	}
	void LevelFailM(){	
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			AudioListener.volume = 0f;
		};
		GameOverDialogue.SetActive (true);
		Invoke ("Restart", 5f);
	}
		
	public void Restart(){
		
		// Either branch leaves this scene; the gameplay scene reads the saved Level again in
		// Start.
		if(Singleton<AirpushSDKManager>.VS.isAdReady ()){
			print ("VR Ad is ready! Going to Ad scene");
			SceneManager.LoadScene ("VRAdScene");
		}else{
			SceneManager.LoadScene ("test environment");
		}
	}
	public void Next(){
		// The level is raised and saved before reloading so the next scene starts it.
		PlayerPrefs.SetInt ("Level", PlayerPrefs.GetInt ("Level", 1) + 1);
		PlayerPrefs.Save ();
		Restart ();
	}
	public void PauseFunc(){

		// Acts as a toggle: a second call resumes through ResumeFunc.
		if (!pauseB) {
			Debug.Log ("Pause called");
			PauseDialogue.SetActive (true);
			Time.timeScale = 0;
			pauseB = true;
			if (PlayerPrefs.GetInt ("sound", 1) == 1) {
				AudioListener.volume = 0f;
			}
		} else {
			ResumeFunc ();
		}
	}
	void GameOverFunc(){

		GameOverDialogue.SetActive (true);
		// Unlike LevelFailM, this freezes time instead of scheduling a restart.
		Time.timeScale = 0;
	}
	public void RestartFunc(){
		Application.LoadLevel (Application.loadedLevel);
	}
	public void MainMenuFunc(){	
		Application.LoadLevel (0);
	}
	/// <summary>
	/// Sound comes back only when the "sound" preference is on.
	/// </summary>
	public void ResumeFunc(){
		Time.timeScale = 1f;
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			AudioListener.volume = 1f;
		};
		PauseDialogue.SetActive (false);
		pauseB = false;
	}
	public void ChangeRailDragEnd(){
	}
	public void ChangeCamera(){
		Camera.main.GetComponent<VehicleCameraController> ().ChangeCam ();
	}
	public void Brake(){
		brake = true;
	}
	public void BrakeUp(){
	
		brake = false;
	}
	public void MainMenu(){
	
		SceneManager.LoadScene ("MainMenu");
	}
	public void HideQuitPanel(){
		QuitDialogue.SetActive (false);
		// Undoes the freeze applied when Escape opened the quit dialogue.
		Time.timeScale = 1f;
	}
}
