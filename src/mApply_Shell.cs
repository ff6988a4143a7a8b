/*
 * Drives one row in the join-application list. Awake binds the child widgets by name and tags the
 * accept and reject buttons. GetData copies an mApply_Data into the labels and keeps it, and the
 * shared Act_Btn handler sends the matching request. After_Act_Btn then mirrors the decision in
 * the local guild info and switches the guild view to the Apply process.
 */
using UnityEngine;

public class mApply_Shell : myShell
{
	private mApply_Data mData;
	private UIButton Btn_OA_N;
	private UIButton Btn_OA_Y;
	private UILabel Lbl_OA_Name;
	private UILabel Lbl_OA_Number;
	private UILabel Lbl_OA_lv;

	private void Awake ()
	{
		foreach ( MonoBehaviour item in gameObject.GetComponentsInChildren<MonoBehaviour> ( true ) )
		{
			switch( item.gameObject.name )
			{
			case "Btn_OA_N"		:
				if ( item is UIButton )
					Btn_OA_N		= item as UIButton;
				break;
				
			case "Btn_OA_Y"		:
				if ( item is UIButton )
					Btn_OA_Y		= item as UIButton;
				break;
				
			case "Lbl_OA_Name"	:
				if ( item is UILabel )
					Lbl_OA_Name		= item as UILabel;
				break;
				
			case "Lbl_OA_Number":
				if ( item is UILabel )
					Lbl_OA_Number	= item as UILabel;
				break;
				
			case "Lbl_OA_lv"	:
				if ( item is UILabel )
					Lbl_OA_lv		= item as UILabel;
				break;
				
			default	:
				break;
			}
		}
		
		// Tags 1 and 2 let the single Act_Btn handler tell accept from reject.
		UIButtonDelegate.Get ( Btn_OA_Y.gameObject, 1 ).OnClick_Event	= Act_Btn;
		UIButtonDelegate.Get ( Btn_OA_N.gameObject, 2 ).OnClick_Event	= Act_Btn;
	}

	public override void GetData ( object vObj )
	{
		if ( vObj == null )
		{
			return;
		}
		
		mApply_Data _temp	= vObj as mApply_Data;
		Lbl_OA_Name.text	= _temp.Name;
		Lbl_OA_Number.text	= _temp.Number;
		Lbl_OA_lv.text		= _temp.Lv;
		
		mData	= _temp;
	}

	private void Act_Btn ( object Sender, object e )
	{
		switch ( ( Sender as UIButtonDelegate ).Tag )
		{
		// Accept sends code 1 at once with no dialog. Reject asks first and sends code 2 only on
		// confirm.
		case 1	:
			Main.NetManage.SendMsg_017_008 ( 1, mData.JoinId );
			After_Act_Btn ( true, Lbl_OA_Name.text );
			break;
			
		case 2	:
			Main.UIManager.ShowGameUI ( 14 );
			Main.UIManager.UIMessageBox.Setup ( "Guild",
			                                   "Confirm to kickout this member?",
			                                   delegate ()
			{
				Main.NetManage.SendMsg_017_008 ( 2, mData.JoinId );
				After_Act_Btn ( false, Lbl_OA_Name.text );
			},
			delegate ()
			{
			} );
			break;
			
		default	:
			break;
		}
	}

	/// <summary>
	/// Accepting adds a member record that holds only the JoinId. If ConfirmJoinByName refuses it,
	/// a full-guild notice is shown and CurrentProcess is left unchanged. Rejecting drops the
	/// pending application by name. In both cases the name from the row label is the lookup key.
	/// </summary>
	private void After_Act_Btn ( bool add, string vName )
	{
		if ( add )
		{
			RDBGuildMember _temp	= new RDBGuildMember ();
			_temp.ID	= mData.JoinId;
			RNet_GuildInfo _info	= Main.UIManager.UIGuildInfo.mGuildInfo;
			if ( !_info.ConfirmJoinByName ( vName, _temp ) )
			{
				Main.UIManager.ShowGameUI ( 14 );	
				Main.UIManager.UIMessageBox.Setup ( "Guild Message",
				                                   "This guild has full.",
				                                   delegate ()
				{ } );
				return;
			}
		}
		else
		{
			Main.UIManager.UIGuildInfo.mGuildInfo.CancelJoinIdByName ( vName );
		}
		Main.UIManager.UIGuildInfo.CurrentProcess	= GuildProcessName.Apply;
	}
}

public class mApply_Data
{
	public string Name;
	public string Number;
	public string Lv;
	public int JoinId;
}
