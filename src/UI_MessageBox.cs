/*
 * Shows a box with a title, a message and OK and Cancel buttons, and passes the press back to the
 * code that opened it. Awake links the labels and buttons by object name and sends both buttons to
 * one handler. Setup then stores the callbacks for the next press, and the handler tells the two
 * buttons apart by sender.
 */
using System;
using UnityEngine;

/// <summary>
/// Screen 14: a title, a message, OK and Cancel; each button closes the box and then runs its callback.
/// </summary>
public class UI_MessageBox : UIBase
{
	public UILabel Lbl_Title;
	public UILabel Lbl_Message;
	public UIButtonDelegate Btn_OK_Delegate;
	public UIButtonDelegate Btn_Cancel_Delegate;
	public UILabel Lbl_OK;
	public UILabel Lbl_Cancel;

	private Action mOk;
	private Action mCancel;

	private void StartComponentLinks ()
	{
		// Inactive children are included, so a Cancel button hidden by an earlier Setup is still
		// found and linked.
		MonoBehaviour[] ComponentTmps = this.gameObject.GetComponentsInChildren<MonoBehaviour> ( true );
		for ( int i = 0; i < ComponentTmps.Length; i++ )
		{
			switch ( ComponentTmps[ i ].gameObject.name )
			{
			case "Lbl_Title":
				Lbl_Title	= ComponentTmps[ i ] as UILabel;
				break;
			case "Lbl_Message":
				Lbl_Message	= ComponentTmps[ i ] as UILabel;
				break;
			case "Btn_OK":
				// Any other component on an object named Btn_OK is skipped, so only its
				// UIButtonDelegate is linked.
				if ( ComponentTmps[ i ] is UIButtonDelegate )
					Btn_OK_Delegate	= ComponentTmps[ i ] as UIButtonDelegate;
				break;
			case "Btn_Cancel":
				if ( ComponentTmps[ i ] is UIButtonDelegate )
					Btn_Cancel_Delegate	= ComponentTmps[ i ] as UIButtonDelegate;
				break;
			case "Lbl_OK":
				Lbl_OK	= ComponentTmps[ i ] as UILabel;
				break;
			case "Lbl_Cancel":
				Lbl_Cancel	= ComponentTmps[ i ] as UILabel;
				break;
			}
		}
	}

	public void Awake ()
	{
		StartComponentLinks ();
		Lbl_OK.text		= CONSTSTRING.UI_COMMON_OK;
		Lbl_Cancel.text	= CONSTSTRING.KAKAO_CANCEL;
		Btn_OK_Delegate.OnClick_Event		= OnClick_Button;
		Btn_Cancel_Delegate.OnClick_Event	= OnClick_Button;
	}

	/// <summary>
	/// Without a cancel callback only OK is shown.
	/// </summary>
	public void Setup ( string title, string message, Action ok, Action cancel = null )
	{
		Lbl_Title.text		= title;
		Lbl_Message.text	= message;
		// A null ok still leaves OK visible; pressing it then only closes the box.
		mOk		= ok;
		mCancel	= cancel;
		Btn_Cancel_Delegate.gameObject.SetActive ( cancel != null );
	}

	private void OnClick_Button ( object Sender, object e )
	{
		// Any sender other than the OK delegate counts as Cancel.
		Action _callback	= Sender == Btn_OK_Delegate ? mOk : mCancel;
		// Closing before the call means that a callback which shows screen 14 again is not closed
		// by this line.
		Main.UIManager.CloseGameUI ( 14 );
		if ( _callback != null )
		{
			_callback ();
		}
	}
}
