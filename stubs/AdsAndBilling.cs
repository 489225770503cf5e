// Stand-ins for the ad, marketing and billing plug-ins: AdmobHandler (AdMob banner), IgaworksHandler (IGAWorks
// popups), PurchaseHandler (in-app billing, which answers unpaid: nothing is ever bought), and the
// UnityEngine.Advertisements namespace (Unity Ads) that some scripts import.
using System.Security.Cryptography;

public class AdmobHandler
{
	public static AdmobHandler Instance { get; } = new AdmobHandler();
	public void HideBanner() { }
}

public class IgaworksHandler
{
	public static IgaworksHandler Instance { get; } = new IgaworksHandler();
	public void Initialize(string id) { }
	public void RequestPopupResource() { }

	/// <summary>A cryptographically random string of letters and digits.</summary>
	public static string GenerateRandomString(int length)
	{
		return RandomNumberGenerator.GetString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", length);
	}
}

public class PurchaseHandler
{
	public static PurchaseHandler Instance { get; } = new PurchaseHandler();
	public void InitializePurchasing() { }
}

namespace UnityEngine.Advertisements
{
	// Empty: the scripts import the namespace but call nothing in it.
}
