// Stand-in for the Airpush VR ad SDK: no ad network. callAd caches one ad at once; ShowAd plays
// the cached ad, which ends after adLength seconds of game time; each call is logged.
using System;
using UnityEngine;

namespace AirpushSDK
{
	public class Singleton<T> where T : new()
	{
		public static readonly T VS = new T();
	}

	public class AirpushSDKManager
	{
		public const float adLength = 3;
		bool cached;

		public void callAd(int type)
		{
			Debug.Log("Airpush: callAd(" + type + ")");
			cached = true;
			AdListenerManager.OnAdCached?.Invoke();
		}

		public bool isAdReady()
		{
			Debug.Log("Airpush: isAdReady() is " + cached);
			return cached;
		}

		public void ShowAd()
		{
			Debug.Log("Airpush: ShowAd()");
			if (!cached)
			{
				AdListenerManager.OnErrorOccurred?.Invoke("1", "no ad is cached");
				return;
			}
			cached = false;
			AdListenerManager.OnAdPlaying?.Invoke();
			Engine.Later(adLength, () => AdListenerManager.OnAdCompleted?.Invoke());
		}
	}

	public static class AdListenerManager
	{
		public static Action OnAdCompleted, OnAdCached, OnAdPlaying;
		public static Action<string, string> OnErrorOccurred;
	}
}
