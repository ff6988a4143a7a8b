/// <summary>
/// Feature switches sent by the server; 0 is on unless the switch says otherwise.
/// </summary>
public class SwitchInfo
{
	public int GlorySwitch;
	public int Trojan;
	public int SwitchAccount;
	public int Research;
}
