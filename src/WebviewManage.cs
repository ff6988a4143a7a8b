using System;
using UnityEngine;

/// <summary>
/// Mail and web pages, handed to the device.
/// </summary>
public class WebviewManage
{
	public void OpenMail ( string to, string subject, string body )
	{
		Application.OpenURL ( string.Format ( "mailto:{0}?subject={1}&body={2}", to, Uri.EscapeDataString ( subject ), Uri.EscapeDataString ( body ) ) );
	}

	public void OpenURLByExternal ( string url )
	{
		Application.OpenURL ( url );
	}

	/// <summary>
	/// The in-game web view; the device's browser stands in for it.
	/// </summary>
	public void OpenURL ( string url )
	{
		Application.OpenURL ( url );
	}
}
