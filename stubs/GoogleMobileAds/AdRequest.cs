// Stand-in for the AdMob API's ad request and its Builder (the game builds plain requests).
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}
}
