/*
 * Shows one guild chat message. Awake binds the labels and sprites by name, and GetData writes the
 * speaker, text and time, then picks the marker. Boss messages show the king sprite and hide the
 * star. Other messages show the star, drawn from the UIBASE atlas as BTN_028 for system messages
 * and as star00 otherwise.
 */
using UnityEngine;

public class mMsg_Shell : myShell
{
	private UILabel Lbl_OM_Name;
	private UILabel Lbl_OM_Intro;
	private UILabel Lbl_OM_Time;
	private UISprite Sprite_OM_king;
	private UISprite Sprite_M_O_star;

	private void Awake ()
	{
		foreach ( MonoBehaviour item in gameObject.GetComponentsInChildren<MonoBehaviour> ( true ) )
		{
			switch( item.gameObject.name )
			{
			case "Lbl_OM_Name"		:
				if ( item is UILabel )
					Lbl_OM_Name		= item as UILabel;
				break;
				
			case "Lbl_OM_Intro"		:
				if ( item is UILabel )
					Lbl_OM_Intro	= item as UILabel;
				break;
				
			case "Lbl_OM_Time"		:
				if ( item is UILabel )
					Lbl_OM_Time		= item as UILabel;
				break;
				
			case "Sprite_OM_king"	:
				if ( item is UISprite )
					Sprite_OM_king	= item as UISprite;
				break;
				
			case "Sprite_M_O_star"	:
				if ( item is UISprite )
					Sprite_M_O_star	= item as UISprite;
				break;
				
			default	:
				break;
			}
		}
	}

	public override void GetData ( object vObj )
	{
		// GetData expects an mMsg_Data; any other object leaves _temp null here.
		mMsg_Data _temp	= vObj as mMsg_Data;
		Lbl_OM_Name.text	= _temp.Speaker;
		Lbl_OM_Intro.text	= _temp.Content;
		Lbl_OM_Time.text	= _temp.PublishTime.ToString ();
		
		GlobalFunction.SetActiveCarefully( Sprite_OM_king.gameObject, _temp.IsBoss );
		GlobalFunction.SetActiveCarefully( Sprite_M_O_star.gameObject, !_temp.IsBoss );
		
		string _spriteName = !_temp.IsSystem ? "star00" : "BTN_028";
		GlobalFunction.SetSprite( Sprite_M_O_star, _spriteName, "UIBASE" );
	}
}
