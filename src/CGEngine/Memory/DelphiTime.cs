using System;

namespace CGEngine.Memory
{
	/// <summary>
	/// The save data keeps times as Delphi dates: days since 1899-12-30 with the time of day as the fraction, which is an OLE automation date.
	/// </summary>
	public static class DelphiTime
	{
		public static double CSharpToDelphiTime ( this DateTime time )
		{
			return time.ToOADate ();
		}
	}
}
