// Stand-in for the AdMob API's banner size: only the smart banner (fits the screen) that the game asks for.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();

		AdSize() { }
	}
}
