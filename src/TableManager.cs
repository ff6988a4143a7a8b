using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The design tables (src/Resources/Table), loaded once at the start.
/// </summary>
public class TableManager
{
	public AwardData[] AwardDataTable = new AwardData[ 0 ];

	private readonly Dictionary<int, RParm> mParms = new Dictionary<int, RParm> ();
	private readonly Dictionary<int, LevelData> mLevels = new Dictionary<int, LevelData> ();
	private readonly Dictionary<int, DataInfo> mDataInfos = new Dictionary<int, DataInfo> ();
	private readonly Dictionary<int, MailData> mMails = new Dictionary<int, MailData> ();
	private List<TrojanShopData> mTrojanShop = new List<TrojanShopData> ();

	public void LoadTables ()
	{
		AwardDataTable	= Load<AwardData[]> ( "Award" );
		foreach ( RParm row in Load<RParm[]> ( "Parm" ) )
			mParms[ row.ID ]	= row;
		foreach ( LevelData row in Load<LevelData[]> ( "LevelData" ) )
			mLevels[ row.Lv ]	= row;
		foreach ( DataInfo row in Load<DataInfo[]> ( "DataInfo" ) )
			mDataInfos[ row.ID ]	= row;
		foreach ( MailData row in Load<MailData[]> ( "Mail" ) )
			mMails[ row.ID ]	= row;
		mTrojanShop	= Load<List<TrojanShopData>> ( "TrojanShop" );
	}

	private static T Load<T> ( string name )
	{
		TextAsset _text	= Resources.Load<TextAsset> ( "Table/" + name );
		return JsonSerializer.Deserialize<T> ( _text.text, new JsonSerializerOptions { IncludeFields = true } );
	}

	/// <summary>
	/// A missing row reads as all zero.
	/// </summary>
	public RParm GetParm ( int id )
	{
		return mParms.GetValueOrDefault ( id );
	}

	/// <summary>
	/// A missing level reads as all zero (Lv 0).
	/// </summary>
	public LevelData GetLevelData ( int lv )
	{
		return mLevels.GetValueOrDefault ( lv );
	}

	public DataInfo GetDataInfo ( int id )
	{
		return mDataInfos.GetValueOrDefault ( id );
	}

	public MailData GetMailData ( int id )
	{
		return mMails.GetValueOrDefault ( id );
	}

	/// <summary>
	/// The exchange items sold for a limited time.
	/// </summary>
	public List<TrojanShopData> GetTrojanLimitTime ()
	{
		return mTrojanShop.FindAll ( delegate ( TrojanShopData item ) { return item.Start_Time > 0; } );
	}
}

/// <summary>
/// A parameter row; what N1..N4 mean depends on the row.
/// </summary>
public struct RParm
{
	public int ID;
	public int N1;
	public int N2;
	public int N3;
	public int N4;
}

/// <summary>
/// Building output per hour and storage caps by building level.
/// </summary>
public struct LevelData
{
	public int Lv;
	public ushort foutput;
	public int soutput;
	public int foodcap;
	public int stonecap;
}

/// <summary>
/// A building or troop of the info table.
/// </summary>
public struct DataInfo
{
	public int ID;
	public string ComponentName;
	public byte ArmyType;
}

/// <summary>
/// An event award period; the times are Delphi dates.
/// </summary>
public struct AwardData
{
	public int ID;
	public int MarkID;
	public double Start_Time;
	public double End_Time;
}

public struct MailData
{
	public int ID;
	public string message;
}

/// <summary>
/// An exchange item; Start_Time (Delphi date) is set for items sold for a limited time.
/// </summary>
public struct TrojanShopData
{
	public int ID;
	public double Start_Time;
	public double End_Time;
}
