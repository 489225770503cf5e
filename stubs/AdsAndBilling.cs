// Stand-ins for the ad, marketing and billing plug-ins: AdmobHandler (AdMob banner), IgaworksHandler (IGAWorks
// popups), PurchaseHandler (in-app billing, which answers unpaid: nothing is ever bought), and the
// UnityEngine.Advertisements namespace (Unity Ads) that some scripts import.
using System.Security.Cryptography;

public class AdmobHandler
{
	public static AdmobHandler Instance { get; } = new AdmobHandler();
	/// <summary>Set once the game hides the banner (no ad is ever shown).</summary>
	public bool bannerHidden;

	public void HideBanner() { bannerHidden = true; }
}

public class IgaworksHandler
{
	public static IgaworksHandler Instance { get; } = new IgaworksHandler();
	/// <summary>The user id given at Initialize, and how many popup resource requests were made (no popups come).</summary>
	public string userId;
	public int popupRequests;

	public void Initialize(string id) { userId = id; }
	public void RequestPopupResource() { popupRequests++; }

	/// <summary>A cryptographically random string of letters and digits.</summary>
	public static string GenerateRandomString(int length)
	{
		return RandomNumberGenerator.GetString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", length);
	}
}

public class PurchaseHandler
{
	public static PurchaseHandler Instance { get; } = new PurchaseHandler();
	public bool initialized;

	public void InitializePurchasing() { initialized = true; }
}

namespace UnityEngine.Advertisements
{
	/// <summary>Placeholder: the scripts import the namespace but call nothing in it.</summary>
	public static class Advertisement { }
}
