using System.Collections.Generic;

/// <summary>
/// The city: one unit for each building of the save's map, keyed by unit id.
/// </summary>
public class SceneManager
{
	public Dictionary<int, BattleUnit> DefancerList = new Dictionary<int, BattleUnit> ();

	/// <summary>
	/// Unit ids count from 1 in map order.
	/// </summary>
	public void BuildScene ()
	{
		DefancerList.Clear ();
		RDBBuild[] _builds	= Main.SaveData.Map.BuildS;
		for ( int i = 0; i < _builds.Length; i++ )
		{
			if ( _builds[ i ].ID == 0 )
			{
				continue;
			}
			BuildEditUnit _unit	= new BuildEditUnit ();
			_unit.ID			= DefancerList.Count + 1;
			_unit.serial		= _builds[ i ].Serial;
			_unit.ServerIndex	= i;
			_unit.TableData		= Main.TableManager.GetDataInfo ( _builds[ i ].ID );
			DefancerList[ _unit.ID ]	= _unit;
		}
		ShowBuffBuildLight ();
	}

	public BattleUnit GetBattleUnit ( int id )
	{
		return DefancerList.GetValueOrDefault ( id );
	}

	public BuildEditUnit GetBuildUnitBySerial ( int serial )
	{
		foreach ( BattleUnit unit in DefancerList.Values )
		{
			BuildEditUnit _build	= unit as BuildEditUnit;
			if ( _build != null && _build.serial == serial )
			{
				return _build;
			}
		}
		return null;
	}

	/// <summary>
	/// Lights the buildings that have a harvest booster.
	/// </summary>
	public void ShowBuffBuildLight ()
	{
		foreach ( BattleUnit unit in DefancerList.Values )
		{
			BuildEditUnit _build	= unit as BuildEditUnit;
			if ( _build != null )
			{
				_build.BuffLight	= Main.SaveData.Find_BuildBuffInfoS ( _build.serial ) >= 0;
			}
		}
	}

	/// <summary>
	/// The player taps a building: a farm or a mine opens the harvest booster for it.
	/// </summary>
	public void OnBuildClick ( int id )
	{
		BuildEditUnit _unit	= GetBattleUnit ( id ) as BuildEditUnit;
		if ( _unit == null )
		{
			return;
		}
		if ( _unit.TableData.ArmyType == ( byte )EnumBattleArmyType.ArmyType_Build_CropsStore || _unit.TableData.ArmyType == ( byte )EnumBattleArmyType.ArmyType_Build_RockStore )
		{
			Main.UIManager.ShowGameUI ( 40 );
			Main.UIManager.UIStrengthen.Setup ( id );
		}
	}
}

/// <summary>
/// A unit standing in the city.
/// </summary>
public class BattleUnit
{
	public int ID;
}

/// <summary>
/// A building in the city: its serial, its slot in the save's map and its table row.
/// </summary>
public class BuildEditUnit : BattleUnit
{
	public int serial;
	public int ServerIndex;
	public DataInfo TableData;
	public bool BuffLight;
}
