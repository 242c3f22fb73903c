/*
 * Counts down from StartingTime with MainUI hidden, then sets GameStarted and turns device tilt
 * into slider values each frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class DeviceInputManager : MonoBehaviour {
	public Slider speedSlider;
	public Slider CR;
	public GameObject MainUI;
	public GameObject TimerPanel;
	public Text TimerText;
	public static bool GameStarted;
	public int StartingTime;
	private float ElapsedTime;
	// Use this for initialization
	void Start () {
		GameStarted = false;
		StartingTime = 10;
		ElapsedTime = 0;
		MainUI.SetActive (false);
		TimerPanel.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		if (GameStarted) {
			// A level device (x = 0) gives 0.5.
			CR.value = Input.acceleration.x + 0.5f;
			float z = Input.acceleration.z;
			if (z < 0) {
				z = Mathf.Abs (z);
				// Only a backward tilt past 0.2 is scaled by 30, so 0.3 becomes 9; smaller tilts
				// pass through.
				if (z > 0.2) {
					z = z * 20f * 1.5f;
				}
				speedSlider.value = z;
			}
		} else {
			ElapsedTime += Time.deltaTime;
			// Fires once a whole second has built up, then resets the count.
			if ((int)ElapsedTime == 1) {
				ElapsedTime = 0;
				StartingTime--;
				TimerText.text = "" + StartingTime;
			}
			if (StartingTime == 0) {
				TimerPanel.SetActive (false);
				MainUI.SetActive (true);
				GameStarted = true;
			}
		}
	}
}
