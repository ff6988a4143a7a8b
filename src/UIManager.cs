using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps screen ids to their layouts, loads a screen on first use and opens or closes it.
/// </summary>
public class UIManager
{
	private static readonly Dictionary<int, string> mLayouts = new Dictionary<int, string>
	{
		{ 14, "UI_MessageBox" },
		{ 26, "UI_Beginer" },
		{ 27, "UI_Option" },
		{ 38, "UI_Credits" },
		{ 39, "UI_EventMenu" },
		{ 40, "UI_Strengthen" },
		{ 57, "UI_GuildInfo" },
		{ 66, "UI_Coupon" },
		{ 78, "UI_Account" },
		{ 79, "UI_EventShop" },
	};

	private readonly Dictionary<int, UIBase> mScreens = new Dictionary<int, UIBase> ();

	public UI_EventMenu UIEventMenu { get { return GetGameUI ( 39 ) as UI_EventMenu; } }

	public UI_GuildInfo UIGuildInfo { get { return GetGameUI ( 57 ) as UI_GuildInfo; } }

	public UI_MessageBox UIMessageBox { get { return GetGameUI ( 14 ) as UI_MessageBox; } }

	public UI_Strengthen UIStrengthen { get { return GetGameUI ( 40 ) as UI_Strengthen; } }

	/// <summary>
	/// The loaded screen, or null before its first ShowGameUI.
	/// </summary>
	public UIBase GetGameUI ( int id )
	{
		return mScreens.GetValueOrDefault ( id );
	}

	public IEnumerable<KeyValuePair<int, UIBase>> Screens { get { return mScreens; } }

	/// <summary>
	/// isTop and isAnimation are the larger game's layering and animation choices; no screen here depends on them.
	/// </summary>
	public void ShowGameUI ( int id, bool isTop = false, bool isAnimation = false )
	{
		UIBase _ui	= GetGameUI ( id );
		if ( _ui == null )
		{
			GameObject _prefab	= Resources.Load ( "UI/" + mLayouts[ id ] ) as GameObject;
			GameObject _obj		= Object.Instantiate ( _prefab ) as GameObject;
			_ui	= _obj.GetComponent<UIBase> ();
			mScreens[ id ]	= _ui;
		}
		_ui.Open ( null );
		if ( _ui.Opened )
		{
			_ui.WhenAnimationFinish ( UIBase.UI_AnimationStatus.UAS_OPENING );
		}
	}

	public void CloseGameUI ( int id )
	{
		UIBase _ui	= GetGameUI ( id );
		if ( _ui != null )
		{
			_ui.Close ( null );
		}
	}

	/// <summary>
	/// Closes every loaded screen, as a restart of the game does.
	/// </summary>
	public void CloseAllGameUI ()
	{
		foreach ( int id in new List<int> ( mScreens.Keys ) )
		{
			CloseGameUI ( id );
		}
	}

	/// <summary>
	/// The main screen keeps a list of resource widgets that flash when a screen changes resources;
	/// the main screen is not part of this code, so there is no list to clear.
	/// </summary>
	public void ClearResChgObjList ( int id, bool clear )
	{
	}
}
