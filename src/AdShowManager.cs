using UnityEngine;

public class AdShowManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Shown once, two seconds after this object starts.
        Invoke("ShowAd", 2.0f);
    }

    public void ShowAd()
    {
        AdsManager.Show_Unity_Admob();
    }




    // Update is called once per frame
    void Update()
    {
        // Every Escape release shows another ad.
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            AdsManager.Show_Unity_Admob_Heyzap();
        }
    }
}
