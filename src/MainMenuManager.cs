/*
 * Drives the main menu. Awake hides the menu buttons, and Start shows them after half a second,
 * restores the saved sound setting and starts cycling the camera between three fixed points.
 * Button handlers and the Escape key switch between the menu, the levels panel and the quit panel,
 * and the levels and quit flags record which one is open. Every action plays the tick sound
 * through this object's AudioSource.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
	public VehicleCameraController CameraScript;
	public Transform camPos1, camPos2,camPos3;
    public GameObject soundOff, soundOn;
	public AudioClip tick;
	public GameObject LevelsPanel;
	public GameObject MainMenuBtn;
	public GameObject QuitPanel;

	public GameObject HelpDialogue;

	bool levels, quit;

	int i;

	public static bool showAdDelayBool = false;

	/// <summary>
	/// Runs every 7 seconds after a 5 second delay. With i starting at 0 it targets camPos1, then
	/// camPos2, then camPos3, where i wraps back to 0, so the order repeats 1, 2, 3.
	/// </summary>
	void CamChanging()
	{
		if (i == 2)
		{
			CameraScript.targetFixedPosition = camPos3;
			i = 0;
		}
		else
		{
			if(i==0)
				CameraScript.targetFixedPosition = camPos1;
			else
				CameraScript.targetFixedPosition = camPos2;
			i++;
		}
	}

	void showMenu()
    {
        MainMenuBtn.SetActive(true);
    }

    void Awake()
    {
        MainMenuBtn.SetActive(false);
    }

	void ShowAdDelay()
	{
	}

	public void ShowHelp()
	{
		HelpDialogue.SetActive (true);
	}

	public void HideHelp()
	{
		HelpDialogue.SetActive (false);
	}

	void Start()
	{
		i = 0;
		// Puts time back to normal speed so the menu's Invoke timers and animations run.
		Time.timeScale = 1;

		if (showAdDelayBool)
			ShowAdDelay ();

		Invoke ("showMenu", 0.5f);

		InvokeRepeating ("CamChanging", 5.0f, 7.0f);

		quit = false;
		levels = false;

		// A missing sound key counts as 1, so sound is on the first time. A stored 0 mutes the
		// listener and shows the off icon.
		if (PlayerPrefs.GetInt ("sound", 1) == 0) {//load sounds or not

			soundOff.SetActive (true);
			soundOn.SetActive (false);
			AudioListener.volume = 0.0f;
		} else {
			soundOff.SetActive (false);
			soundOn.SetActive (true);
			AudioListener.volume =1f;
		}
	}
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			GetComponent<AudioSource> ().PlayOneShot (tick, 1);
			// Escape closes the levels panel first. Otherwise it toggles the quit panel and hides
			// the menu buttons while that panel is open.
			if (levels) {
				LevelsBack();
			}
			else {
				
				if (quit) {
					quit=false;
					No ();;
				} else {
					quit = true;
					QuitPanel.SetActive (true);
					MainMenuBtn.SetActive (false);
				}
				print (quit);
			}

        }
    }
    public void Play()
    {
		GetComponent<AudioSource> ().PlayOneShot (tick, 1);
		levels = true;
		LevelsPanel.SetActive (true);
		MainMenuBtn.SetActive (false);
    }

	public void LevelsBack()
	{
		GetComponent<AudioSource> ().PlayOneShot (tick, 1);
		levels = false;
		LevelsPanel.SetActive (false);
		MainMenuBtn.SetActive (true);
	}

	public void MoreBtnFun()
	{
		GetComponent<AudioSource> ().PlayOneShot (tick, 1);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Publisher");
	}

	public void RateBtnFun()
	{
		GetComponent<AudioSource> ().PlayOneShot (tick, 1);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app");
	}
	public void No()
	{
		quit = false;
		GetComponent<AudioSource>().PlayOneShot(tick, 1);
        MainMenuBtn.SetActive(true);
        QuitPanel.SetActive(false);
    }

    public void Yes()
    {
		GetComponent<AudioSource>().PlayOneShot(tick, 1);
        Application.Quit();
    }

    /// <summary>
    /// Mutes everything and stores 0, so Start restores the muted state the next time the menu
    /// loads.
    /// </summary>
    public void soundOnM()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        soundOff.SetActive(true);
        soundOn.SetActive(false);
        PlayerPrefs.SetInt("sound", 0);
        PlayerPrefs.Save();
        AudioListener.volume = 0.0f;
    }

    public void soundOffM()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        soundOff.SetActive(false);
        soundOn.SetActive(true);
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.Save();
        AudioListener.volume = 1;
    }


}
