using System;
using UnityEngine;

public static class GlobalFunction
{
	private static DateTime mServerTime;
	private static float mServerTimeAt;
	private static int mMsgActionMain;
	private static int mMsgActionSub;

	/// <summary>
	/// The server time of the login reply plus the engine time since.
	/// </summary>
	public static DateTime ServerDateTime
	{
		get { return mServerTime.AddSeconds ( Time.time - mServerTimeAt ); }
	}

	public static void SetServerDateTime ( DateTime serverTime )
	{
		mServerTime		= serverTime;
		mServerTimeAt	= Time.time;
	}

	public static bool IsAudioOpen { get; private set; }

	public static string DBID = string.Empty;

	public static void SetBGM ( bool on )
	{
		IsAudioOpen	= on;
		Debug.Log ( "BGM " + ( on ? "on" : "off" ) );
	}

	public static int DateTimeToTimeGapSecond ( DateTime from, DateTime to )
	{
		return ( int )( to - from ).TotalSeconds;
	}

	public static int DateTimeToTimeGapMinute ( DateTime from, DateTime to )
	{
		return ( int )( to - from ).TotalMinutes;
	}

	/// <summary>
	/// The gap as hours:minutes:seconds.
	/// </summary>
	public static string DateTimeToTimeGapString5 ( DateTime from, DateTime to )
	{
		return SecondToTimeString2 ( DateTimeToTimeGapSecond ( from, to ) );
	}

	public static int AfterAddDayToTimeGapSecond ( DateTime from, int days )
	{
		return DateTimeToTimeGapSecond ( from, from.AddDays ( days ) );
	}

	public static DateTime Double_To_DateTime ( double t )
	{
		return t.ToDateTime ();
	}

	/// <summary>
	/// Seconds as hours:minutes:seconds, e.g. 3725 gives "01:02:05"; hours are not cut at a day.
	/// </summary>
	public static string SecondToTimeString2 ( int seconds )
	{
		if ( seconds < 0 )
		{
			seconds	= 0;
		}
		return string.Format ( "{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60 );
	}

	/// <summary>
	/// An empty atlas name keeps the sprite's atlas.
	/// </summary>
	public static void SetSprite ( UISprite sprite, string spriteName, string atlasName )
	{
		sprite.spriteName	= spriteName;
	}

	public static void SetActiveCarefully ( GameObject go, bool active )
	{
		if ( go != null && go.activeSelf != active )
		{
			go.SetActive ( active );
		}
	}

	/// <summary>
	/// "1.0.8" gives 108.
	/// </summary>
	public static int StringVersion_To_IntVersion ( string ver )
	{
		return int.Parse ( ver.Replace ( ".", string.Empty ) );
	}

	public static void MessageBox ( string title, string message, Action ok = null, Action cancel = null, bool freeResearch = false )
	{
		Main.UIManager.ShowGameUI ( 14 );
		Main.UIManager.UIMessageBox.Setup ( title, message, ok, cancel );
	}

	/// <summary>
	/// Names the reply whose arrival runs NetManage.ActionAfterRcv.
	/// </summary>
	public static void SetMsgAction ( int main, int sub )
	{
		mMsgActionMain	= main;
		mMsgActionSub	= sub;
	}

	public static bool IsMsgAction ( int main, int sub )
	{
		return mMsgActionMain == main && mMsgActionSub == sub;
	}

	/// <summary>
	/// True while the event runs; discountIndex is its step into the discount factors.
	/// </summary>
	public static bool CheckHaveEvent ( int eventId, out ushort discountIndex )
	{
		discountIndex	= 0;
		EventInfo _info	= Main.Event_Info[ eventId ];
		if ( _info == null )
		{
			return false;
		}
		DateTime _now	= ServerDateTime;
		if ( _now < _info.Start_Time.ToDateTime () || _now >= _info.End_Time.ToDateTime () )
		{
			return false;
		}
		discountIndex	= _info.Step;
		return true;
	}

	/// <summary>
	/// The main screen's resource bar is not part of this code; the new amounts are printed instead.
	/// </summary>
	public static void ReFreshMainUI_Resource ( bool animate )
	{
		Debug.Log ( string.Format ( "Diamonds {0} Food {1} Stone {2}", Main.SaveData.Gold, Main.SaveData.Food, Main.SaveData.Stone ) );
	}

	/// <summary>
	/// The hint marks live on the main screen, which is not part of this code.
	/// </summary>
	public static void RefreshHint ()
	{
	}

	public static int GetMarket ()
	{
		return GameSet.MARKET;
	}

	public static int GetTroopOpenedNum ()
	{
		int _count	= 0;
		foreach ( int lv in Main.SaveData.Tech_Tree.TroopSLv )
		{
			if ( lv > 0 )
			{
				_count++;
			}
		}
		return _count;
	}
}
