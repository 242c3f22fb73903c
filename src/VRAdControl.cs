/*
 * Shows a VR ad when the scene starts, then moves on to the test environment scene. Start calls
 * requestAd, which shows a ready ad or else requests another and leaves at once. AdListenerManager
 * events drive the rest: a completed ad requests the next one and leaves the scene, and an error
 * restores the camera layers and leaves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AirpushSDK;


public class VRAdControl : MonoBehaviour
{
    public VirtualSkyLayerMask m_LayerMask;

    #region MonoBehaviour Callbacks 
 
    /// <summary>
    /// Handlers are attached while enabled and detached in OnDisable, so events raised after this
    /// object is gone do not reach it.
    /// </summary>
    void OnEnable()
    {
        AdListenerManager.OnAdCompleted += AdCompleted;
        AdListenerManager.OnErrorOccurred += AdError;
        AdListenerManager.OnAdCached += AdCached;
        AdListenerManager.OnAdPlaying += AdPlaying;
    }

    void OnDisable()
    {
        AdListenerManager.OnAdCompleted -= AdCompleted;
        AdListenerManager.OnErrorOccurred -= AdError;
        AdListenerManager.OnAdCached -= AdCached;
        AdListenerManager.OnAdPlaying -= AdPlaying;
    }

    // Use this for initialization
    void Awake()
    {
        // The mask component must be on this same GameObject, because ShowAd and AdError use it
        // without a null check.
        m_LayerMask = gameObject.GetComponent<VirtualSkyLayerMask>();
    }

    void Start () {
        requestAd();
	}

    #endregion 

     public void requestAd()
    {
        if (Singleton<AirpushSDKManager>.VS.isAdReady() == true)
        {
            ShowAd();
        }
        else
        {
             Singleton<AirpushSDKManager>.VS.callAd(0);
             SceneManager.LoadScene("test environment");
        }
             
    }

    //Ad Control Methods

    public void ShowAd()
    {
        if (Singleton<AirpushSDKManager>.VS.isAdReady() == true)
        {
            Singleton<AirpushSDKManager>.VS.ShowAd();
            // Switches the camera to the sky layer while the ad plays. AdError switches it back.
            if (m_LayerMask.MaskVirtualSkyLayer(true) == false)
            {
                Debug.Log("CARDBOARD or GOOGLEVR not found, Hide all Game layers and show virtual sky layer unsuccessful");
            }
        }
    }

    //EVENT FUNCTIONS
    void AdCompleted()
    {
            Debug.Log("Ad Playing completed in VRAdScene");
            Singleton<AirpushSDKManager>.VS.callAd(0);
            SceneManager.LoadScene("test environment");
    
    }


    void AdError(string errorcode, string errorMsg)
    {
        if (m_LayerMask.MaskVirtualSkyLayer(false) == false)
        {
            Debug.Log("CARDBOARD or GOOGLEVR not found, Hide all Game layers and show virtual sky layer unsuccessful");
        }

        Debug.Log("Error occured while playing ad" + errorcode);
        SceneManager.LoadScene("test environment");
    }

    void AdCached()
    {
        Debug.Log("Ad Cached and ready to play");
        
    }

    void AdPlaying()
    {
        Debug.Log("Ad Started Playing");
    }

}
