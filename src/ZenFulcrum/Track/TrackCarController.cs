/*
 * Sets the cart's speed from a UI slider, shows that speed as text and reloads the scene after the
 * cart leaves the track. Update eases the shared GamePlayManager.SpeedValue toward the slider
 * value and hands it to the current track's acceleration and brakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZenFulcrum.Track {
    /**Class to control train cart variables
	 * 
	 **/

    public class TrackCarController : MonoBehaviour
    {

        public Text velocityTxt;

        public static bool outOfTrack = false;
   
        private float a;

        public Slider speedSlider;

        private TrackCart track;

        private Rigidbody rb;


            public float velocity;
        void Start()
        {
            rb = GetComponent<Rigidbody>();
            outOfTrack = false;
            GamePlayManager.SpeedValue = speedSlider.value;
			track = GetComponent<TrackCart> ();
        }

		void reset(){
            Application.LoadLevelAsync(Application.loadedLevel);
		}

        void Update()
       {
            // Scales the Rigidbody speed by 5 for display, so 4 units per second shows as "20
            // MPH".
            velocity = rb.velocity.magnitude * 5f;

			if( velocityTxt != null)
            velocityTxt.text = string.Empty + (int)velocity + "   MPH";

			if (outOfTrack) {
				track.CurrentTrack = null;

				// IsInvoking keeps only one reload pending, even though outOfTrack stays true on
				// every frame.
				if (Application.loadedLevel == 0 && !IsInvoking ("reset"))
					Invoke ("reset", 3);
			}

			// At 60 frames per second t is about 0.004, so each frame closes roughly 0.4% of the
			// gap. The next check snaps the speed to 0 once it falls below 0.5, so a stop does not
			// crawl on forever.
			GamePlayManager.SpeedValue = Mathf.Lerp ( GamePlayManager.SpeedValue , speedSlider.value, Time.deltaTime * 0.25f);

			if (speedSlider.value == 0 && GamePlayManager.SpeedValue < 0.5f)
				GamePlayManager.SpeedValue = 0;

			if (GamePlayManager.brake) {

				if (speedSlider.value > 1)
					speedSlider.value -= Time.deltaTime*5;
				else
					speedSlider.value = 0;
						
			}

			SpeedUpDownSlider ();

        }


		public void Brake()
		{
			track.CurrentTrack.brakes.maxForce = 5;
		}

		public void SpeedUpDownSlider()
		{
			if (track.CurrentTrack) {

				if (speedSlider.value == 0) {
					track.CurrentTrack.brakes.maxForce = 5;
				} else {
					track.CurrentTrack.brakes.maxForce = 2;
				}


				track.CurrentTrack.acceleration.targetSpeed = GamePlayManager.SpeedValue;
				track.CurrentTrack.brakes.targetSpeed = GamePlayManager.SpeedValue;

				track.CurrentTrack.acceleration.maxForce = 5;
			}
		}
		void OnTriggerEnter(Collider col){
			if (col.transform.gameObject.CompareTag ("TrEngine")){
				outOfTrack = true;
			 }
		}

    }
}
