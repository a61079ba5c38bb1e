namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Represents the user's gender.
	/// </summary>
	public enum Gender
	{
		/// <summary>
		/// Indicates that gender is unknown.
		/// </summary>
		Unknown = 0,
		
		/// <summary>
		/// Indicates male gender.
		/// </summary>
		Male = 1,

		/// <summary>
		/// Indicates female gender.
		/// </summary>
		Female = 2,
	}
}
