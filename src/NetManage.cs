using System;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Talks to the game server: one SendMsg_xxx_yyy for each message the screens send, and the replies.
/// </summary>
public class NetManage
{
	public bool Rcv014002_OpenMsgBox;

	/// <summary>
	/// Runs once when the reply named by GlobalFunction.SetMsgAction arrives.
	/// </summary>
	public Action<object> ActionAfterRcv;

	public RNet_GuildInfo GuildInfo;
	public List<Data_ApplyJoinGuild> GuildList;
	public UI_EventMenu.NetTrojanData TrojanData;
	public UI_EventMenu.GloryBattleData GloryBattle;
	public bool FightStatus;

	#region Login
	/// <summary>
	/// The login reply carries the player's whole state.
	/// </summary>
	public void RcvLogin ( string json )
	{
		JsonSerializerOptions _options	= new JsonSerializerOptions { IncludeFields = true };
		LoginReply _reply	= JsonSerializer.Deserialize<LoginReply> ( json, _options );

		GlobalFunction.SetServerDateTime ( _reply.ServerTime.ToDateTime () );
		Main.SaveData	= _reply.SaveData;
		Main.SwitchInfo	= _reply.SwitchInfo;
		Main.TroopManager	= _reply.TroopManager;
		foreach ( KeyValuePair<int, EventInfo> _event in _reply.Events )
		{
			Main.Event_Info[ _event.Key ]	= _event.Value;
		}
		GuildInfo	= _reply.GuildInfo;
		GuildList	= _reply.GuildList;
		TrojanData	= _reply.TrojanData;
		GloryBattle	= _reply.GloryBattle;
		FightStatus	= _reply.FightStatus;

		Main.SceneManager.BuildScene ();
	}
	#endregion

	#region Send
	public void SendMsg_001_081 ()
	{
		Send ( 1, 81 );
	}

	public void SendMsg_005_009 ( byte kind, int serverIndex, int serial, int cost )
	{
		Send ( 5, 9, kind, serverIndex, serial, cost );
	}

	public void SendMsg_005_010 ( int serverIndex, int serial )
	{
		Send ( 5, 10, serverIndex, serial );
	}

	public void SendMsg_014_024 ( string joinResearchID )
	{
		Send ( 14, 24, joinResearchID );
	}

	/// <summary>
	/// Apply is (0, guild id); cancel is (guild id).
	/// </summary>
	public void SendMsg_017_004 ( int type, int guildId = -1 )
	{
		if ( guildId < 0 )
		{
			Send ( 17, 4, type );
		}
		else
		{
			Send ( 17, 4, type, guildId );
		}
	}

	public void SendMsg_017_006 ()
	{
		Send ( 17, 6 );
	}

	public void SendMsg_017_007 ( int memberId )
	{
		Send ( 17, 7, memberId );
	}

	public void SendMsg_017_008 ( int type, int joinId )
	{
		Send ( 17, 8, type, joinId );
	}

	public void SendMsg_017_013 ( int memberId )
	{
		Send ( 17, 13, memberId );
	}

	/// <summary>
	/// With a new boss id the chair is handed on; without one the guild is dismissed.
	/// </summary>
	public void SendMsg_017_014 ( int newBossId = 0 )
	{
		if ( newBossId == 0 )
		{
			Send ( 17, 14 );
		}
		else
		{
			Send ( 17, 14, newBossId );
		}
	}

	public void SendMsg_022_002 ()
	{
		Send ( 22, 2 );
	}

	public void SendMsg_022_003 ( RDBTrojanBattleArray array )
	{
		Send ( 22, 3, array.Front.GeneralSId, array.Front.TroopId, array.Middle.GeneralSId, array.Middle.TroopId, array.Back.GeneralSId, array.Back.TroopId );
	}

	/// <summary>
	/// Buys apples for the team battle.
	/// </summary>
	public void SendMsg_022_004 ()
	{
		Send ( 22, 4 );
	}

	public void SendMsg_022_005 ()
	{
		Send ( 22, 5 );
	}

	public void SendMsg_030_001 ()
	{
		Send ( 30, 1 );
	}

	/// <summary>
	/// Challenges a glory-battle challenger.
	/// </summary>
	public void SendMsg_030_002 ( int challengerId )
	{
		Send ( 30, 2, challengerId );
	}

	/// <summary>
	/// A new set of glory-battle challengers.
	/// </summary>
	public void SendMsg_030_003 ()
	{
		Send ( 30, 3 );
	}

	/// <summary>
	/// A new set of glory-battle treasures.
	/// </summary>
	public void SendMsg_030_004 ()
	{
		Send ( 30, 4 );
	}

	/// <summary>
	/// The glory battle's rank.
	/// </summary>
	public void SendMsg_030_005 ()
	{
		Send ( 30, 5 );
	}

	/// <summary>
	/// The fight tab's reward of one slot.
	/// </summary>
	public void SendMsg_030_006 ( int slot )
	{
		Send ( 30, 6, slot );
	}

	public void SendMsg_045_001 ( int market )
	{
		Send ( 45, 1, market );
	}

	private void Send ( int main, int sub, params object[] fields )
	{
		GameServer.Send ( main, sub, fields, Rcv );
	}
	#endregion

	#region Receive
	private void Rcv ( int main, int sub )
	{
		if ( main == 22 && sub == 2 && Main.UIManager.UIEventMenu != null && Main.UIManager.UIEventMenu.Opened )
		{
			Main.UIManager.UIEventMenu.CheckPage ();
		}

		if ( main == 22 && sub == 5 && Main.UIManager.UIEventMenu != null )
		{
			Main.UIManager.UIEventMenu.ChangeTroajnTab ( UI_EventMenu.ETrojanTab.Past );
		}

		if ( GlobalFunction.IsMsgAction ( main, sub ) && ActionAfterRcv != null )
		{
			Action<object> _action	= ActionAfterRcv;
			ActionAfterRcv	= null;
			GlobalFunction.SetMsgAction ( 0, 0 );
			_action ( null );
		}
	}
	#endregion
}
