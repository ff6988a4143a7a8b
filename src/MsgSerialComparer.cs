/*
 * Sorts message data by SerialId in descending order, so higher serials come first.
 */
using System.Collections.Generic;

public class MsgSerialComparer : IComparer<mMsg_Data>
{
	public int Compare ( mMsg_Data x, mMsg_Data y )
	{
		return y.SerialId.CompareTo ( x.SerialId );
	}
}
