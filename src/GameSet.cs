/// <summary>
/// The game's fixed addresses and store.
/// </summary>
public class GameSet
{
	public const string OPTION_OFFICIAL_EMAIL = "support@example.com";
	public const string FB_OFFICIALSITE_LINK = "https://www.example.com/";
	public const string OPTION_WIKI_URL = "https://wiki.example.com/";

	/// <summary>
	/// The store this build is made for, sent with the market request.
	/// </summary>
	public const int MARKET = 1;
}
