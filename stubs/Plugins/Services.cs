// Stand-ins for the ad, billing, analytics and device plug-ins (not the real SDKs). Nothing here
// reaches an ad network, a store or a device: ads are never available, a purchase is asked for and
// never paid, and the calls are recorded so a run can show them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void Start(string publisherId, int options) { }
	}

	public static class HZIncentivizedAd
	{
		public static void Fetch() { }
		/// <summary>No ad is fetched offline.</summary>
		public static bool IsAvailable() => false;
		public static void Show() { }
	}
}

namespace Lantevan.GlobalKnowledge
{
	/// <summary>The namespace the ads-server script imports.</summary>
	static class Namespace { }
}

namespace Lantevan.Transport
{
	public static class FTAdSetting
	{
		/// <summary>Stays empty: there is no ad server to set it.</summary>
		public static string cutoff = "";
	}

	public class FTAdSettingTransport
	{
		public bool isDone;

		public IEnumerator LoadCoroutine()
		{
			yield return null;
			isDone = true;
		}
	}
}

public class FTGameAdLoader : MonoBehaviour
{
	public bool isDone;

	/// <summary>Starts the load itself, so it works called alone or under yield return.</summary>
	public Coroutine StartExcuteLoadDefault() => StartCoroutine(Load());

	IEnumerator Load()
	{
		yield return null;
		isDone = true;
	}
}

public class FTSlideAd : MonoBehaviour
{
	public void Show() => gameObject.SetActive(true);
	public void Hide() => gameObject.SetActive(false);
}

/// <summary>Billing, offer wall and analytics. A purchase is recorded and answered as unpaid.</summary>
public static class ThirdPartUtil
{
	public static readonly List<string> Calls = new List<string>();

	/// <summary>Never pays: PaySuccess is not called from here.</summary>
	public static void PurchasePay(string sku) => Calls.Add("PurchasePay " + sku);
	public static void InitOfferWall() => Calls.Add("InitOfferWall");
	public static void ShowOfferWall() => Calls.Add("ShowOfferWall");
	public static void GoogleAnalyticsEvent(string category, string action, string label, long value) => Calls.Add($"GoogleAnalyticsEvent {category} {action} {label} {value}");
	public static void CountlyEvent(string key, float sum) => Calls.Add($"CountlyEvent {key} {sum}");
	public static void AdxEvent(string value) => Calls.Add("AdxEvent " + value);
}

public static class AndroidUtil
{
	/// <summary>No offer wall here, so no currency and no callback.</summary>
	public static void CheckVirtualCash(Action<int> callback) { }
}

public static class PlatformUtil
{
	/// <summary>No such package on this machine.</summary>
	public static bool isInstalled(string packageName) => false;
}
