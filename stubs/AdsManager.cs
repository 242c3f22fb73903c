// Stand-in for the AdsManager ad facade (Unity Ads, AdMob, Heyzap): no ad network; it logs which ad was shown.
using UnityEngine;

public static class AdsManager
{
	public static void Show_Unity_Admob() { Debug.Log("AdsManager: Unity/AdMob ad shown"); }
	public static void Show_Unity_Admob_Heyzap() { Debug.Log("AdsManager: Unity/AdMob/Heyzap ad shown"); }
}
