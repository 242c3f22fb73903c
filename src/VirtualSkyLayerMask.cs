/*
 * Swaps the main camera's culling mask between the game's layers and layer 30 alone. It keeps the
 * game mask so it can be put back, and it refreshes the stereo controller after each change.
 */
using UnityEngine;


public class VirtualSkyLayerMask : MonoBehaviour {
    
    public Camera m_MainCamera;

    private LayerMask GameLayerMask = -1;

    private AudioSource[] allAudioSource;
    private AudioSource[] allPlayingAudio;

    // Use this for initialization
    void Awake()
    {
        // Takes the starting mask here too, so a restore before any switch sets the camera to the
        // mask it began with.
        GameLayerMask = m_MainCamera.cullingMask;
    }

    public bool MaskVirtualSkyLayer(bool state)
    {

        if (state == true)
        {
            if (m_MainCamera != null)
            {
                StereoController stereoController = m_MainCamera.GetComponent<StereoController>();

                if (stereoController != null)
                {
                    GameLayerMask = m_MainCamera.cullingMask;
                    // Saves the current mask right before switching, so a restore also keeps any
                    // mask changes made since Awake.
                    m_MainCamera.cullingMask = (1 << 30);
                    stereoController.UpdateStereoValues();
                }
            }
            else
            {
                Debug.Log("VirtualSkyLayerMask Main camera null");
            }
            return true;
        }
        else
        {
            if (m_MainCamera != null)
            {
                StereoController stereoController = m_MainCamera.GetComponent<StereoController>();
                if (stereoController != null)
                {
                    m_MainCamera.cullingMask = GameLayerMask;
                    stereoController.UpdateStereoValues();
                }
            }
            else
            {
                Debug.Log("VirtualSkyLayerMask Main camera null");
            }

            return true;
        }
    }
}
