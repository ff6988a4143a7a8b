using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved state as the server sends it.
/// </summary>
public class SaveData
{
	public int PlayerID;
	public string PlayerName;
	public int Lv;
	public int DrogenLv;
	public int GuildID;
	public int Gold;
	public int Food;
	public int MaxFood;
	public int Stone;
	public int MaxStone;
	public DateTime RoleCreateTime;
	public DateTime FreeDrawTime;

	/// <summary>
	/// Guilds the player has applied to; 0 is a free slot.
	/// </summary>
	public int[] AppliedIDs = new int[ 3 ];

	public RDBFlagS FlagS = new RDBFlagS ();
	public RDBMail Mail = new RDBMail ();
	public RDBBeginer Beginer = new RDBBeginer ();
	public RDBTrojan Trojan = new RDBTrojan ();
	public RDBMap Map;
	public RDBTroopS TroopS;
	public RDBTechTree Tech_Tree;
	public RDBGeneral[] GeneralS = new RDBGeneral[ 0 ];
	public RDBBuildLvUp[] Build_LvUpS = new RDBBuildLvUp[ 0 ];
	public RDBBuildBuff[] Build_BuffS = new RDBBuildBuff[ 0 ];

	public bool IsJoinApplyMax
	{
		get { return Array.IndexOf ( AppliedIDs, 0 ) < 0; }
	}

	/// <summary>
	/// Puts newId in the first slot holding oldId; false when no slot holds it.
	/// </summary>
	public bool ReplaceAppliedID ( int oldId, int newId )
	{
		int _slot	= Array.IndexOf ( AppliedIDs, oldId );
		if ( _slot < 0 )
		{
			return false;
		}
		AppliedIDs[ _slot ]	= newId;
		return true;
	}

	/// <summary>
	/// The booster slot of the building with this serial, or -1.
	/// </summary>
	public int Find_BuildBuffInfoS ( int serial )
	{
		for ( int i = 0; i < Build_BuffS.Length; i++ )
		{
			if ( serial != 0 && Build_BuffS[ i ].Serial == serial )
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The first free booster slot, or -1.
	/// </summary>
	public int FindEmty_BuildBuffInfoS ()
	{
		for ( int i = 0; i < Build_BuffS.Length; i++ )
		{
			if ( Build_BuffS[ i ].Serial == 0 )
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The three strongest generals, strongest in front, each with one of the three highest-level opened troops.
	/// </summary>
	public RDBTrojanBattleArray GetBestTrojanBattleArray ()
	{
		List<RDBGeneral> _generals	= new List<RDBGeneral> ( GeneralS );
		_generals.Sort ( delegate ( RDBGeneral a, RDBGeneral b ) { return b.Lv.CompareTo ( a.Lv ); } );
		List<int> _troops	= new List<int> ();
		for ( int id = 0; id < Tech_Tree.TroopSLv.Length; id++ )
		{
			if ( Tech_Tree.TroopSLv[ id ] > 0 )
			{
				_troops.Add ( id );
			}
		}
		_troops.Sort ( delegate ( int a, int b ) { return Tech_Tree.TroopSLv[ b ].CompareTo ( Tech_Tree.TroopSLv[ a ] ); } );

		RDBTrojanSlot[] _slots	= new RDBTrojanSlot[ 3 ];
		for ( int i = 0; i < 3; i++ )
		{
			_slots[ i ].GeneralSId	= i < _generals.Count ? _generals[ i ].SId : 0;
			_slots[ i ].TroopId		= i < _troops.Count ? _troops[ i ] : 0;
		}
		RDBTrojanBattleArray _array	= new RDBTrojanBattleArray ();
		_array.Front	= _slots[ 0 ];
		_array.Middle	= _slots[ 1 ];
		_array.Back		= _slots[ 2 ];
		return _array;
	}
}

public class RDBFlagS
{
	/// <summary>
	/// Ids of the permanent flags that are set.
	/// </summary>
	public List<int> Infinity = new List<int> ();
	public RDBFlagTmpType[] Temporary = new RDBFlagTmpType[ 0 ];

	public bool GetFlag_Infinity ( int id )
	{
		return Infinity.Contains ( id );
	}

	public bool GetFlag_Infinity ( eFI id )
	{
		return GetFlag_Infinity ( ( int )id );
	}

	/// <summary>
	/// The index of the temporary flag with this id, or -1.
	/// </summary>
	public int FindFlagT_Idx ( int id )
	{
		for ( int i = 0; i < Temporary.Length; i++ )
		{
			if ( Temporary[ i ].ID == id )
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// An index of -1 gives an empty flag.
	/// </summary>
	public void GetFlag_Temporary ( int idx, out RDBFlagTmpType flag )
	{
		flag	= idx >= 0 && idx < Temporary.Length ? Temporary[ idx ] : new RDBFlagTmpType ();
	}
}

public struct RDBFlagTmpType
{
	public int ID;
	public int EvntStatus;
}

public class RDBMail
{
	public RDBAlliance Alliance;
	public RDBAllianceMember[] AllianceMember = new RDBAllianceMember[ 0 ];
}

public struct RDBAlliance
{
	public int MemberCount;
	public string InvitationCode;
}

public struct RDBAllianceMember
{
	public int MemberID;
}

public class RDBBeginer
{
	/// <summary>
	/// The tutorial steps passed.
	/// </summary>
	public List<int> Steps = new List<int> ();

	public bool Pass ( int step )
	{
		return Steps.Contains ( step );
	}
}

public class RDBTrojan
{
	public RDBTrojanBattle Battle;
}

public struct RDBTrojanBattle
{
	public RDBTrojanBattleArray BattleArray;
}

public struct RDBTrojanBattleArray
{
	public RDBTrojanSlot Front;
	public RDBTrojanSlot Middle;
	public RDBTrojanSlot Back;
}

public struct RDBTrojanSlot
{
	public int GeneralSId;
	public int TroopId;
}

public struct RDBGeneral
{
	public int SId;
	public int Lv;
}

public struct RDBMap
{
	public RDBBuild[] BuildS;
}

public struct RDBBuild
{
	public int ID;
	public int Serial;
	public byte LV;
	/// <summary>
	/// Delphi date of the last harvest; 0 before the first.
	/// </summary>
	public double _GetResTime;

	public DateTime GetResTime
	{
		get { return _GetResTime.ToDateTime (); }
	}
}

public struct RDBTroopS
{
	public RDBLvUpInfo[] LvUpInfo;
}

/// <summary>
/// A running research: the troop and when it ends.
/// </summary>
public struct RDBLvUpInfo
{
	public int ID;
	public DateTime Time;
}

public struct RDBTechTree
{
	/// <summary>
	/// Research level of each troop, by troop id; 0 is not opened.
	/// </summary>
	public int[] TroopSLv;
}

public struct RDBBuildLvUp
{
	public int Serial;
	public int Index;
	public DateTime EndTime;
}

/// <summary>
/// A harvest booster on a building; the end times are Delphi dates and only the bought kind's is set.
/// </summary>
public struct RDBBuildBuff
{
	public int Serial;
	public int Index;
	public ushort Effect;
	public ushort EffectTime;
	public double _N_Buff_EndTime;
	public double _V_Buff_EndTime;

	public DateTime N_Buff_EndTime
	{
		get { return _N_Buff_EndTime.ToDateTime (); }
	}

	public DateTime V_Buff_EndTime
	{
		get { return _V_Buff_EndTime.ToDateTime (); }
	}

	public void Clear ()
	{
		Serial	= 0;
		Index	= 0;
		Effect	= 0;
		EffectTime	= 0;
		_N_Buff_EndTime	= 0;
		_V_Buff_EndTime	= 0;
	}
}
