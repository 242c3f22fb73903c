using UnityEngine;

public class FinishPoint : MonoBehaviour {
	public static bool colPass = false;

	void Awake(){
		// Cleared on Awake so a reloaded scene does not begin already finished.
		colPass = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Any collider entering the trigger counts as reaching the finish.
	/// </summary>
	void OnTriggerEnter(){
		colPass = true;
	}
}
