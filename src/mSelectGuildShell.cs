/*
 * Presents one guild in the guild list and lets the player apply to it or withdraw. The
 * constructor binds widgets by name and hooks the apply button. GetData fills the labels and sets
 * the button to Apply or Cancel from HasApplied. A click keeps three things in step: the saved
 * applied ids through ReplaceAppliedID, the button look, and mData.HasApplied. The network request
 * goes out only when that replacement succeeds.
 */
using UnityEngine;

public class mSelectGuildShell
{
	public Data_ApplyJoinGuild	mData;

	private UIButton			Btn_SG_O_Apply;
	private UISprite			Sprite_O_A_Bg;
	private UILabel				Lbl_O_A_Apply;
	private UILabel				Lbl_SG_O_Intro;
	private UILabel				Lbl_SG_O_Name;
	private UILabel				Lbl_SG_O_Number;
	private UILabel				Lbl_SG_O_people;
	
	private GameObject 			gameObject;
	private bool 				_IsWait;

	public mSelectGuildShell ( GameObject obj )
	{
		gameObject = obj;
		Initialization ();
	}
	
	/// <summary>
	/// Binds child widgets whose name and type match a field, inactive children included. The apply
	/// button and the people label must be found, or the lines after the loop throw.
	/// </summary>
	private void Initialization ()
    {
		
		foreach ( MonoBehaviour item in gameObject.GetComponentsInChildren<MonoBehaviour> ( true ) )
		{
			switch( item.gameObject.name )
			{
			case "Btn_SG_O_Apply"	:
				if ( item is UIButton )
					Btn_SG_O_Apply	= item as UIButton;
				break;
				
			case "Lbl_O_A_Apply"	:
				if ( item is UILabel )
					Lbl_O_A_Apply	= item as UILabel;
				break;
				
			case "Lbl_SG_O_Intro"	:
				if ( item is UILabel )
					Lbl_SG_O_Intro	= item as UILabel;
				break;
				
			case "Lbl_SG_O_Name"	:
				if ( item is UILabel )
					Lbl_SG_O_Name	= item as UILabel;
				break;
				
			case "Lbl_SG_O_Number"	:
				if ( item is UILabel )
					Lbl_SG_O_Number	= item as UILabel;
				break;
				
			case "Lbl_SG_O_people"	:
				if ( item is UILabel )
					Lbl_SG_O_people	= item as UILabel;
				break;
				
			case "Sprite_O_A_Bg"	:
				if ( item is UISprite )
					Sprite_O_A_Bg	= item as UISprite;
				break;
				
			default	:
				break;
			}
		}
		
		UIEventListener.Get ( Btn_SG_O_Apply.gameObject ).onClick = Act_Btn_SG_O_Apply;

        // Clients whose version converts to below 108 hide the head-count label, though GetData
        // still fills it.
        if (GlobalFunction.StringVersion_To_IntVersion(Main.ClientVer) < 108)
        {
            Lbl_SG_O_people.gameObject.SetActive(false);
        }
	}

	public void GetData ( Data_ApplyJoinGuild temp )
	{
		Lbl_SG_O_Name.text		= temp.Guild_Name;
		Lbl_SG_O_Intro.text		= temp.Guild_Intro;
		Lbl_SG_O_Number.text	= temp.Guild_Index;
        Lbl_SG_O_people.text = string.Format("{0} People", temp.Guild_People);
        // The count is blue while below capacity and red once People equals PeopleMax: 29 of 30
        // shows blue, 30 of 30 shows red.
        Lbl_SG_O_people.color = temp.Guild_People != temp.Guild_PeopleMax ? UI_GuildInfo.ColorBlue : UI_GuildInfo.ColorRed;
		
		if ( temp.HasApplied )
		{
			Lbl_O_A_Apply.text	= "Cancel";
			Sprite_O_A_Bg.spriteName = "BTN_032";
		}
		else
		{
			Lbl_O_A_Apply.text	= "Apply";
			Sprite_O_A_Bg.spriteName ="BTN_001_N";
		}
		
		mData = temp;
	}

	private void Act_Btn_SG_O_Apply ( GameObject sender )
	{
		// At the application limit, only a notice is shown. Otherwise ReplaceAppliedID(0, ID) must
		// succeed before the button turns to Cancel, the request is sent and HasApplied flips.
		if ( !mData.HasApplied )
		{
            if (Main.SaveData.IsJoinApplyMax)
            {
                 Main.UIManager.ShowGameUI(14, true);
                 Main.UIManager.UIMessageBox.Setup("Guild Message", "Reach the application limit!", delegate() { });
            }
            else
            {
                if (Main.SaveData.ReplaceAppliedID(0, mData.ID))
                {
                    Lbl_O_A_Apply.text = "Cancel";
                    Sprite_O_A_Bg.spriteName = "BTN_032";
                    Main.NetManage.SendMsg_017_004(0, mData.ID);
                    mData.HasApplied = !mData.HasApplied;
                }
            }
		}
		else
		{
			// Withdrawing asks first. On confirm it swaps the id back to 0 and, only if that
			// succeeds, restores the Apply look and sends the one-argument SendMsg_017_004.
			Main.UIManager.ShowGameUI ( 14 );
			Main.UIManager.UIMessageBox.Setup ( "Guild Message",
			                                   "Confirm to give this application？",
			                                   delegate ()
			{
				if ( Main.SaveData.ReplaceAppliedID ( mData.ID, 0 ) )
				{
					Lbl_O_A_Apply.text	= "Apply";
					Sprite_O_A_Bg.spriteName ="BTN_001_N";
					Main.NetManage.SendMsg_017_004 ( mData.ID );
					mData.HasApplied 	= !mData.HasApplied;
				}
			},
			delegate ()
			{
			} );
		}
	}

	public bool IsActive ()
	{
		return gameObject.activeSelf;
	}
}

public class Data_ApplyJoinGuild
{
	public string Guild_Name;
	public string Guild_Intro;
	public string _ID;
	public string Guild_Index;
    public int Guild_People;
	public int Guild_PeopleMax;
	public bool HasApplied;

	/// <summary>
	/// Parsed from _ID on every read; int.Parse throws for a null or non-numeric _ID.
	/// </summary>
	public int ID
	{
		get
		{ 
			return int.Parse ( _ID ); 
		}
	}
}
