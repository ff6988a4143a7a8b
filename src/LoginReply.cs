using System.Collections.Generic;

/// <summary>
/// The game server's login reply: the player's state, the feature switches, the server time and the running events.
/// </summary>
public class LoginReply
{
	/// <summary>
	/// Delphi date.
	/// </summary>
	public double ServerTime;
	public SaveData SaveData;
	public SwitchInfo SwitchInfo;
	public TroopManager TroopManager;
	public Dictionary<int, EventInfo> Events = new Dictionary<int, EventInfo> ();
	public RNet_GuildInfo GuildInfo;
	public List<Data_ApplyJoinGuild> GuildList;
	public UI_EventMenu.NetTrojanData TrojanData;
	public UI_EventMenu.GloryBattleData GloryBattle;
	public bool FightStatus;
}
