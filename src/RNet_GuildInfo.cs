using System;
using System.Collections.Generic;

/// <summary>
/// The player's guild as the server sends it: roster, boss, size limit, join requests and
/// messages. The guild screen changes it locally as it sends its requests.
/// </summary>
public class RNet_GuildInfo
{
	public int BossID;
	public int MaxMember;
	public List<RDBGuildMember> Members = new List<RDBGuildMember> ();
	public List<mApply_Data> JoinList = new List<mApply_Data> ();
	public List<mMsg_Data> Messages = new List<mMsg_Data> ();

	/// <summary>
	/// Moves the applicant with this name from the join requests into the roster; false when the
	/// roster is already at its maximum.
	/// </summary>
	public bool ConfirmJoinByName ( string name, RDBGuildMember member )
	{
		if ( Members.Count >= MaxMember )
		{
			return false;
		}

		mApply_Data apply = JoinList.Find ( delegate ( mApply_Data item ) { return item.Name == name; } );
		if ( apply != null )
		{
			JoinList.Remove ( apply );
			int.TryParse ( apply.Lv, out member.DragonLv );
		}
		member.Name = name;
		// The applicant has just asked to join; the roster the server sends later brings the real time.
		member.LastLogin = DateTime.Now;
		Members.Add ( member );
		return true;
	}

	public void CancelJoinIdByName ( string name )
	{
		JoinList.RemoveAll ( delegate ( mApply_Data item ) { return item.Name == name; } );
	}

	public bool KickMemberByName ( string name )
	{
		return Members.RemoveAll ( delegate ( RDBGuildMember item ) { return item.Name == name; } ) > 0;
	}

	public int GetMemberCount ()
	{
		return Members.Count;
	}

	/// <summary>
	/// Hands the boss role to the first other member of the roster; false when there is none.
	/// </summary>
	public bool MasterDemise ( out int newBossId )
	{
		newBossId = 0;
		foreach ( RDBGuildMember item in Members )
		{
			if ( item.ID != BossID )
			{
				newBossId = item.ID;
				BossID = newBossId;
				return true;
			}
		}
		return false;
	}
}

public class RDBGuildMember
{
	public int ID;
	public string Name;
	public int DragonLv;
	public int Contribution;
	public DateTime LastLogin;
}

public enum GuildProcessName
{
	Member,
	Apply,
	Message,
	Search
}
