using UnityEngine;
using UnityEngine.SceneManagement;
using AirpushSDK;

public class VRAdLoadingScript : MonoBehaviour {

    #region MonoBehaviour Callbacks

    // Use this for initialization
    void Start()
    {
        // Starts loading an ad as the scene starts. Nothing else happens here.
        Singleton<AirpushSDKManager>.VS.callAd(0);
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
}
