/*
 * Picks which track follows this one by setting the Track component's NextTrack to the left or
 * right track. Only the chosen track's mesh collider is enabled. While an object tagged TrEngine
 * is inside this trigger, GamePlayManager.CrValue chooses the side, and the arrow keys can choose
 * it at any time.
 */
using UnityEngine;

namespace ZenFulcrum.Track {
    public class TrackChanger : MonoBehaviour
    {
        public Track TrackLeft;
        public Track TrackRight;
        public Track TrackMiddle;

        private bool TrEngineTrig;
        void Start()
        {
            TrEngineTrig = false;
        }
        void Update()
        {

            if (TrEngineTrig)
            {

                // A value of exactly 0.5 matches neither branch and leaves the previous choice in
                // place.
                if (GamePlayManager.CrValue < 0.5)
                {
                    GetComponent<Track>().NextTrack = TrackLeft;
                    // The other track's collider is turned off, so only the chosen branch can be
                    // collided with.
                    TrackLeft.GetComponent<MeshCollider>().enabled = true;
                    TrackRight.GetComponent<MeshCollider>().enabled = false;
                }
                else if (GamePlayManager.CrValue > 0.5)
                {
                    GetComponent<Track>().NextTrack = TrackRight;
                    TrackLeft.GetComponent<MeshCollider>().enabled = false;
                    TrackRight.GetComponent<MeshCollider>().enabled = true;
                }
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                GetComponent<Track>().NextTrack = TrackLeft;
                TrackLeft.GetComponent<MeshCollider>().enabled = true;
                TrackRight.GetComponent<MeshCollider>().enabled = false;
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                GetComponent<Track>().NextTrack = TrackRight;
                TrackLeft.GetComponent<MeshCollider>().enabled = false;
                TrackRight.GetComponent<MeshCollider>().enabled = true;
            }
        }

        /// <summary>
        /// Trigger enter and exit mark the window in which CrValue can switch the track.
        /// </summary>
        void OnTriggerEnter(Collider col)
        {
            if (col.transform.tag == "TrEngine")
            {
                TrEngineTrig = true;
            }
        }

        void OnTriggerExit(Collider col)
        {
            if (col.transform.tag == "TrEngine")
            {
                TrEngineTrig = false;
            }
        }
    }
}
