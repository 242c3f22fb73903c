using UnityEngine;

/// <summary>
/// Shared crash flag that GamePlayManager polls. It is cleared here and in GamePlayManager.Start,
/// so it never carries over into a new scene.
/// </summary>
public class CollDetection : MonoBehaviour {
	public static bool colOver;
	// Use this for initialization
	void Start () {
	
		colOver = false;
	}
	
	// Update is called once per frame
	void Update () {
		

	}
void OnTriggerEnter(Collider col){
		// Only a trigger tagged ColOver that is touched by the TrEngine raises the crash.
		if(col.transform.CompareTag ("TrEngine") && this.gameObject.CompareTag ("ColOver")){
			colOver = true;
			print ("gameOVer");
		}
	}
}
