using System.Collections;
using UnityEngine;

/// <summary>
/// The start: creates every manager the game reaches through Main, loads the tables, the local settings and the
/// reminder flag. The player's state arrives later as the login reply (NetManage.RcvLogin).
/// </summary>
public class Main : MonoBehaviour
{
	public static Main Instance;

	public static string ClientVer = "1.1.0";

	public static EGameStatus GameStatus;

	public static UIManager UIManager;
	public static TableManager TableManager;
	public static SaveData SaveData;
	public static SceneManager SceneManager;
	public static MainSceneManager MainSceneManager;
	public static TroopManager TroopManager;
	public static NetManage NetManage;
	public static SoundManager SoundManager;
	public static WebviewManage WebviewManage;
	public static BeginerManager BeginerManager;
	public static SwitchInfo SwitchInfo;
	public static SystemFile SystemFile;
	public static FbManager FbManager;
	public static ISocial ISocial;

	/// <summary>
	/// Indexed by event id.
	/// </summary>
	public static EventInfo[] Event_Info;

	private void Awake ()
	{
		Instance	= this;
		GameStatus	= EGameStatus.Playing;

		UIManager		= new UIManager ();
		TableManager	= new TableManager ();
		TableManager.LoadTables ();
		SaveData		= new SaveData ();
		SceneManager	= new SceneManager ();
		MainSceneManager	= new MainSceneManager ();
		TroopManager	= new TroopManager ();
		NetManage		= new NetManage ();
		SoundManager	= new SoundManager ();
		WebviewManage	= new WebviewManage ();
		BeginerManager	= new BeginerManager ();
		SwitchInfo		= new SwitchInfo ();
		SystemFile		= SystemFile.Load ();
		FbManager		= new FbManager ();
		Event_Info		= new EventInfo[ EventInfo.MAX_EVENT ];

		GlobalFunction.SetBGM ( SystemFile.Music );
		EtceteraManage.Load_localNotification ();
	}

	/// <summary>
	/// Going to the background schedules the reminders; coming back cancels them.
	/// </summary>
	private void OnApplicationPause ( bool pause )
	{
		if ( pause )
		{
			EtceteraManage.Set_AllNotify ();
		}
		else
		{
			EtceteraManage.Cancel_AllNotify ();
		}
	}

	/// <summary>
	/// Restarts the game for another account: every screen closes without animation.
	/// </summary>
	public IEnumerator SwitchAccount ()
	{
		GameStatus	= EGameStatus.ReStartGame;
		UIManager.CloseAllGameUI ();
		yield return null;
	}
}
