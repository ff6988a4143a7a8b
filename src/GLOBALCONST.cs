/// <summary>
/// Values of the account-binding payment flow.
/// </summary>
public class GLOBALCONST
{
	public const string DRAGON_CASHFLOW_GAME_ID = "";
	public const string DRAGON_FLOW = "";
}
