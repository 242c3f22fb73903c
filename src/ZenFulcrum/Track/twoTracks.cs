/*
 * At start, links this Track's NextTrack to a chosen track only when the saved selected level
 * matches LevelLoaded.
 */
using UnityEngine;



namespace ZenFulcrum.Track
{
    public class twoTracks : MonoBehaviour
    {
        public int LevelLoaded;


        public Track track;
        // Use this for initialization
        void Start ()
        {
            if (PlayerPrefs.GetInt("Level", 1) == LevelLoaded)
            {
                GetComponent<Track>().NextTrack = track;
            }
        }
	
	
    }
}
