using System;
using UnityEngine;

public static class Extensions
{
	/// <summary>
	/// A Delphi date (OLE automation date) as a DateTime.
	/// </summary>
	public static DateTime ToDateTime ( this double delphiTime )
	{
		return DateTime.FromOADate ( delphiTime );
	}

	public static void LocalPostion ( this GameObject go, Vector3 pos )
	{
		go.transform.localPosition	= pos;
	}
}
