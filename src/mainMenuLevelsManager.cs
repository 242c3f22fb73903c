/*
 * Drives a level-select menu. At start it unlocks the entries for levels 2 through 14 by comparing
 * each level's index with the saved "LevelComp" progress value. Each level button plays a click,
 * shows a loading panel, stores its level number under "Level" and loads one shared gameplay
 * scene. The chosen level reaches that scene only through PlayerPrefs, and twoTracks is one
 * component that reads it back. Each handler saves before it calls StartGame, so the choice is
 * written before the scene switch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AirpushSDK;

public class mainMenuLevelsManager : MonoBehaviour
{
    /// <summary>
    /// Every level button activates this just before the scene load, so it covers the menu while
    /// the gameplay scene loads.
    /// </summary>
    public GameObject LoadingPanel;
    /// <summary>
    /// Start toggles each levelN/levelNLock pair together. The lock object is hidden and the
    /// playable entry shown once saved progress exceeds N-1. Level 1 has no pair here.
    /// </summary>
    public GameObject level2; public GameObject level2Lock;
    public GameObject level3; public GameObject level3Lock;
    public GameObject level4; public GameObject level4Lock;
    public GameObject level5; public GameObject level5Lock;
    public GameObject level6; public GameObject level6Lock;
    public GameObject level7; public GameObject level7Lock;
    public GameObject level8; public GameObject level8Lock;
    public GameObject level9; public GameObject level9Lock;
    public GameObject level10; public GameObject level10Lock;
    public GameObject level11; public GameObject level11Lock;
    public GameObject level12; public GameObject level12Lock;
    public GameObject level13; public GameObject level13Lock;
    public GameObject level14; public GameObject level14Lock;
    /// <summary>
    /// Played through the AudioSource on this same GameObject. Every handler calls PlayOneShot
    /// first, so without that component a handler throws before it stores the level.
    /// </summary>
    public AudioClip tick;
    
	// Use this for initialization
	void Start ()
    {
        
        // LevelComp defaults to 1 when it was never saved, so nothing past level 1 unlocks. A
        // stored 4 passes the >1, >2 and >3 checks and unlocks levels 2, 3 and 4. The checks are
        // independent, so any value above 13 unlocks all of levels 2 to 14.
        if (PlayerPrefs.GetInt("LevelComp", 1) > 1 )
        {
            level2Lock.SetActive(false); level2.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 2)
        {
            level3Lock.SetActive(false); level3.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 3)
        {
            level4Lock.SetActive(false); level4.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 4)
        {
            level5Lock.SetActive(false); level5.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 5)
        {
            level6Lock.SetActive(false); level6.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 6)
        {
            level7Lock.SetActive(false); level7.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 7)
        {
            level8Lock.SetActive(false); level8.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 8)
        {
            level9Lock.SetActive(false); level9.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 9)
        {
            level10Lock.SetActive(false); level10.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 10)
        {
            level11Lock.SetActive(false); level11.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 11)
        {
            level12Lock.SetActive(false); level12.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 12)
        {
            level13Lock.SetActive(false); level13.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelComp", 1) > 13)
        {
            level14Lock.SetActive(false); level14.SetActive(true);
        }

    }
	
    
	// Update is called once per frame
	void Update ()
    {
		
	}

    // Level 1 button
	public void L1Btn()
	{
        // Unlike the other buttons, this one saves before it shows the loading panel. Both steps
        // still finish before StartGame.
        GetComponent<AudioSource>().PlayOneShot(tick, 1);

        // Save writes the choice to disk before the scene changes. twoTracks compares this key
        // against its LevelLoaded.
        PlayerPrefs.SetInt("Level", 1); PlayerPrefs.Save();
        LoadingPanel.SetActive(true);
        StartGame();


    }

    // Level 2 button
    public void L2Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        // Buttons 2 through 14 repeat this sequence and differ only in the number stored under
        // "Level".
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 2); PlayerPrefs.Save();
        StartGame();

    }

    // Level 3 button
    public void L3Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 3); PlayerPrefs.Save();
        StartGame();

    }

    // Level 4 button
    public void L4Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 4); PlayerPrefs.Save();
        StartGame();

    }
    // Level 5 button
    public void L5Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 5); PlayerPrefs.Save();
        StartGame();

    }
    // Level 6 button
    public void L6Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 6); PlayerPrefs.Save();
        StartGame();

    }
    // Level 7 button
    public void L7Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 7); PlayerPrefs.Save();
        StartGame();

    }
    // Level 8 button
    public void L8Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 8); PlayerPrefs.Save();
        StartGame();

    }
    // Level 9 button
    public void L9Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 9); PlayerPrefs.Save();
        StartGame();

    }
    // Level 10 button
    public void L10Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 10); PlayerPrefs.Save();
        StartGame();

    }
    // Level 11 button
    public void L11Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 11); PlayerPrefs.Save();
        StartGame();

    }
    // Level 12 button
    public void L12Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 12); PlayerPrefs.Save();
        StartGame();

    }
    // Level 13 button
    public void L13Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 13); PlayerPrefs.Save();
        StartGame();

    }
    // Level 14 button
    public void L14Btn()
    {
        GetComponent<AudioSource>().PlayOneShot(tick, 1);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", 14); PlayerPrefs.Save();
        StartGame();

    }


    // After choising one of the levels, this loads it
    void StartGame()
    {
        // Every button loads this same scene by name, so the saved "Level" value is what separates
        // one level from another.
        SceneManager.LoadScene("test environment");
    }

}
