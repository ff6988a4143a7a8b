/*
 * Drives one guild member row built around a GameObject. The constructor finds the child widgets
 * by name and hooks the remove and join buttons. GetData then fills the labels from a Data_Member
 * and decides which buttons appear. GetData also stores the record in mData, which the remove,
 * challenge and join handlers read later, so a row must be filled before those buttons are
 * pressed. Button visibility depends on shared state read through Main: whether the local player
 * is guild boss, Beginer progress, and the saved alliance member list.
 */
using System;
using UnityEngine;

public class Shell_Member
{
	/// <summary>
	/// The last record passed to GetData; it is null until the first fill.
	/// </summary>
	private Data_Member mData;

	public UIButton	Btn_M_O_Delete;
	public UIButton Btn_M_O_Challenge;
	public UIButton Btn_M_O_Leave;
	public UIButton Btn_M_O_Research;

	public UISprite Sprite_M_O_king;
	public UISprite Sprite_M_O_star;
	public UISprite Sprite_O_Challenge;

	public UILabel	Lbl_M_O_Name;
	public UILabel	Lbl_M_O_Intro;
	public UISprite Sprite_M_O_Intro;
	public UILabel	Lbl_M_O_Number;
	public UILabel	Lbl_M_O_lv;
	public UILabel	Lbl_M_O_Offline;
	public UILabel	Lbl_O_Challenge;
	public UILabel	Lbl_O_Delete;
	public UILabel	Lbl_O_Research;

	/// <summary>
	/// The row root; IsActive reports only its own active flag, not whether its parents are active.
	/// </summary>
	private GameObject 	gameObject;

	public Shell_Member ( GameObject obj )
	{
		gameObject = obj;
		Initialization ();
	}
	
	/// <summary>
	/// Scans all child components, inactive ones included, and keeps each one whose GameObject name
	/// and component type both match a field. If two children share a name, the later one in the
	/// scan wins. The labels and buttons used at the end must be found, or those assignments throw.
	/// Running this again rebinds every field and replaces the click handlers, because onClick is
	/// assigned rather than added to.
	/// </summary>
	private void Initialization ()
	{
		foreach ( MonoBehaviour item in gameObject.GetComponentsInChildren<MonoBehaviour> ( true ) )
		{
			switch( item.gameObject.name )
			{
			case "Btn_M_O_Delete"	:
				if ( item is UIButton )
					Btn_M_O_Delete	= item as UIButton;
				break;
				
			case "Btn_M_O_Challenge":
				if ( item is UIButton )
					Btn_M_O_Challenge	= item as UIButton;
				break;
				
			case "Btn_M_O_Leave"	:
				if ( item is UIButton )
					Btn_M_O_Leave	= item as UIButton;
				break;
				
			case "Btn_M_O_Research"	:
				if ( item is UIButton )
					Btn_M_O_Research = item as UIButton;
				break;
				
			case "Sprite_M_O_king"	:
				if ( item is UISprite )
					Sprite_M_O_king	= item as UISprite;
				break;
				
			case "Sprite_M_O_star"	:
				if ( item is UISprite )
					Sprite_M_O_star	= item as UISprite;
				break;

			case "Sprite_O_Challenge"	:
				if ( item is UISprite )
					Sprite_O_Challenge	= item as UISprite;
				break;

			case "Lbl_M_O_Intro"	:
				if ( item is UILabel )
					Lbl_M_O_Intro	= item as UILabel;
				break;
				
			case "Sprite_M_O_Intro"	:
				if ( item is UISprite )
					Sprite_M_O_Intro = item as UISprite;
				break;

			case "Lbl_M_O_Number"	:
				if ( item is UILabel )
					Lbl_M_O_Number	= item as UILabel;
				break;
				
			case "Lbl_M_O_lv"		:
				if ( item is UILabel )
					Lbl_M_O_lv	= item as UILabel;
				break;
				
			case "Lbl_M_O_Offline"	:
				if ( item is UILabel )
					Lbl_M_O_Offline	= item as UILabel;
				break;
				
			case "Lbl_M_O_Name"		:
				if ( item is UILabel )
					Lbl_M_O_Name	= item as UILabel;
				break;
				
			case "Lbl_O_Challenge"	:
				if ( item is UILabel )
					Lbl_O_Challenge	= item as UILabel;
				break;
				
			case "Lbl_O_Delete"		:
				if ( item is UILabel )
					Lbl_O_Delete	= item as UILabel;
				break;
				
			case "Lbl_O_Research"	:
				if ( item is UILabel )
					Lbl_O_Research	= item as UILabel;
				break;
				
			default	:
				break;
			}
		}
		
		Lbl_O_Delete.text	= "Remove";
		Lbl_O_Research.text	= "Join";
		
		// The challenge button starts visible here; GetData hides it again for the player's own
		// row.
		Btn_M_O_Challenge.gameObject.SetActive ( true );
		
		UIEventListener.Get ( Btn_M_O_Delete.gameObject ).onClick	= Act_Btn_Remove;
		UIEventListener.Get ( Btn_M_O_Research.gameObject ).onClick	= Act_Btn_Research;
	}

	public bool IsActive ()
	{
		return gameObject.activeSelf;
	}

	public void GetData ( Data_Member vData )
	{
		// A null record leaves both the widgets and mData unchanged.
		if ( vData == null )
		{
			return;
		}
		
		// Rebinds the widgets when the level label is still unbound.
		if ( Lbl_M_O_lv == null )
		{
			Initialization ();
		}
		
		Lbl_M_O_lv.text = string.Format ( ": {0}", vData.DragonLv );
		Lbl_M_O_Number.text = vData.Index.ToString ();
		Lbl_M_O_Name.text = vData.MemberName;
		Lbl_M_O_Intro.text = string.Format ( ": {0}", vData.Contribution );
		
		// Offline time is measured against the local clock, and only a gap over 60 minutes counts.
		// A last login 1 day, 2 hours and 5 minutes ago shows "Offline : 1d 2h 5m" with star00_u.
		// A gap of exactly 60 minutes counts as online, with star00 and an empty label.
		TimeSpan timespan = DateTime.Now.Subtract ( vData.LastLogin );
		if ( timespan.TotalMinutes > 60 )
		{
			Sprite_M_O_star.spriteName = "star00_u";
			Lbl_M_O_Offline.text = string.Format ( "Offline : {0}d {1}h {2}m", timespan.Days, timespan.Hours, timespan.Minutes );
		}
		else
		{
			Sprite_M_O_star.spriteName = "star00";
			Lbl_M_O_Offline.text = string.Empty;
		}
		
		// The boss row hides the star. The remove button appears only when the local player is
		// boss and the row belongs to someone else.
		Sprite_M_O_star.gameObject.SetActive ( !vData.isBoss );
		Btn_M_O_Delete.gameObject.SetActive ( Main.UIManager.UIGuildInfo.IamTheBoss && !vData.isMe );
		
		// button research
		bool show	= true;
		// On the player's own row, both the challenge button and the join button are hidden.
		if ( vData.isMe )
		{
			GlobalFunction.SetActiveCarefully ( Btn_M_O_Challenge.gameObject, false );
			show	= false;
			GlobalFunction.SetActiveCarefully ( Btn_M_O_Research.gameObject, show );
		}
		else
		{
			// On other rows the challenge button is shown, and its handler is reassigned on every
			// fill.
			Sprite_O_Challenge.spriteName	= "BTN_001_N";
			Lbl_O_Challenge.text	= "Pratice";
			GlobalFunction.SetActiveCarefully ( Btn_M_O_Challenge.gameObject, true );
			UIEventListener.Get ( Btn_M_O_Challenge.gameObject ).onClick	= Act_Btn_Challenge;
			
			// The join button needs Beginer.Pass(36) and an alliance MemberCount below
			// GetParm(108).N1; failing either hides it.
			if ( Main.SaveData.Beginer.Pass ( 36 ) )
			{
				if ( Main.SaveData.Mail.Alliance.MemberCount < Main.TableManager.GetParm ( 108 ).N1 )
				{
					// Entries with MemberID 0, 39 or 40 are skipped. The button ends hidden only
					// if a remaining entry has this row's MemberId. If nothing matches, or every
					// entry is skipped, show stays true.
					for ( int i = 0; i < Main.SaveData.Mail.AllianceMember.Length; i++ )
					{
						if ( Main.SaveData.Mail.AllianceMember[ i ].MemberID == 0 )
						{
							continue;
						}
						
						if ( Main.SaveData.Mail.AllianceMember[ i ].MemberID == 39 )
						{
							continue;
						}
						
						if ( Main.SaveData.Mail.AllianceMember[ i ].MemberID == 40 )
						{
							continue;
						}
						
						if ( Main.SaveData.Mail.AllianceMember[ i ].MemberID == vData.MemberId )
						{
							show	= false;
							break;
						}
						else
						{
							show	= true;
						}
					}
				}
				else
				{
					show	= false;
				}
			}
			else
			{
				show	= false;
			}
			GlobalFunction.SetActiveCarefully ( Btn_M_O_Research.gameObject, show );
		}

		// A row without a king sprite still fills; otherwise the sprite marks only the boss.
		if ( Sprite_M_O_king != null )
		{
			Sprite_M_O_king.gameObject.SetActive ( vData.isBoss );
		}
		
		mData = vData;
	}

	/// <summary>
	/// Only the boss gets the confirmation dialog; for anyone else the click does nothing. On
	/// confirm, a MemberId of 0 is ignored. The kick is sent to the server only after the local
	/// guild info has removed the member by name, so a failed local removal sends nothing.
	/// </summary>
	private void Act_Btn_Remove ( GameObject sender )
	{
		if ( Main.UIManager.UIGuildInfo.IamTheBoss )
		{
			Main.UIManager.ShowGameUI ( 14 );
			Main.UIManager.UIMessageBox.Setup ( "Guild Message",
			                                   string.Format ( "Confirm to remove {0}?", Lbl_M_O_Name.text ),
			                                   delegate ()
			{
				if ( mData.MemberId == 0 )
				{
					return;
				}
				
				if ( Main.UIManager.UIGuildInfo.mGuildInfo.KickMemberByName ( mData.MemberName ) )
				{
					Main.NetManage.SendMsg_017_007 ( mData.MemberId );
				}
			},
			delegate ()
			{
			} );
		}
	}

	/// <summary>
	/// On confirm, sends the leave message and then updates the local guild state; passing null
	/// means there is no cancel action.
	/// </summary>
	private void Act_Btn_Leave ( GameObject sender )
	{
		GlobalFunction.MessageBox ( "Guild Message",
		                           "Confirm to leave this guild?",
		                           delegate ()
		{
			Main.NetManage.SendMsg_017_006 ();
			Main.UIManager.UIGuildInfo.LeaveGuild ();
		}, null );
	}

	private void Act_Btn_Challenge ( GameObject sender )
	{
		GlobalFunction.MessageBox ( "Guild",
		                           Main.TableManager.GetMailData ( 532 ).message,
		                           delegate ()
		{
			Main.UIManager.CloseGameUI ( 57 );
			Main.NetManage.SendMsg_017_013 ( mData.MemberId );
		},
		delegate()
		{
		} );
	}

	/// <summary>
	/// With more than one member, the boss is asked to resign, and MasterDemise supplies the
	/// successor id sent with SendMsg_017_014 only when it returns true. A lone boss is asked to
	/// dismiss the guild instead, which sends the same message with no id.
	/// </summary>
	private void Act_Btn_Demiss ( GameObject sender )
	{
		// member 2 or greater
		if ( Main.UIManager.UIGuildInfo.mGuildInfo.GetMemberCount () > 1 )
		{
			GlobalFunction.MessageBox ( "Guild",
			                           "Confirm to resign chairman?",
			                           delegate ()
			{
				int newBossId	= 0;
				if ( Main.UIManager.UIGuildInfo.mGuildInfo.MasterDemise ( out newBossId ) )
				{
					Main.NetManage.SendMsg_017_014 ( newBossId );
				}
			},
			delegate ()
			{
			});
		}
		else
		{
			GlobalFunction.MessageBox ( "Guild",
			                           "Confirm to dismiss this guild?",
			                           delegate ()
			{
				Main.NetManage.SendMsg_017_014 ();
			},
			delegate ()
			{
			});
		}
	}

	/// <summary>
	/// The member id is turned into a string at click time, before the dialog opens. On confirm,
	/// the reply flags and an ActionAfterRcv callback that refreshes the member tab are set before
	/// SendMsg_014_024 goes out. freeResearch is passed as false.
	/// </summary>
	private void Act_Btn_Research ( GameObject sender )
	{
		Main.UIManager.ShowGameUI ( 14 );
		string joinResearchID = mData.MemberId.ToString ();
		string _diaStr = CONSTSTRING.UI_MAILBOX_RESEARCH_JOIN_INFO_NO_DIAMONDS;
		bool freeResearch = false;
		
		GlobalFunction.MessageBox ( CONSTSTRING.UI_MAILBOX_ALLIANCE_LEVY,
		                           _diaStr,
		delegate()
		{
			GlobalFunction.SetMsgAction ( 14, 24 );
			Main.NetManage.Rcv014002_OpenMsgBox = true;
			Main.NetManage.ActionAfterRcv	= delegate ( object obj )
			{
				Main.UIManager.UIGuildInfo.UpdateTabMember ();
			};
			Main.NetManage.SendMsg_014_024 ( joinResearchID );
		},
		null,
		freeResearch );
	}
}

/// <summary>
/// A plain record for one row. Index and DragonLv are strings shown as given, and LastLogin is
/// compared with DateTime.Now.
/// </summary>
public class Data_Member
{
	public string Index;
	public string DragonLv;
	public string MemberName;
	public int MemberId;
	public int Contribution;
	public bool isMe;
	public bool isBoss;
	public DateTime LastLogin;
}
