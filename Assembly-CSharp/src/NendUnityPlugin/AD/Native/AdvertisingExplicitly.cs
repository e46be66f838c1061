/*
 * Four label options for native ads: PR, Sponsored, AD and Promotion.
 */
namespace NendUnityPlugin.AD.Native
{
	public enum AdvertisingExplicitly
	{
		PR,
		Sponsored,
		AD,
		Promotion,
	}
}
