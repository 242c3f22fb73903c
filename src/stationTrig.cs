using UnityEngine;

public class stationTrig : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    void OnTriggerEnter(Collider col)
    {
        // Only objects tagged "TrEngine" pass. Other colliders entering are ignored.
        if(col.gameObject.CompareTag("TrEngine"))
        {
        }
    }
}
