using System;

/// <summary>
/// One guild message as the server sends it; SerialId grows with each new message.
/// </summary>
public class mMsg_Data
{
	public int SerialId;
	public string Speaker;
	public string Content;
	public DateTime PublishTime;
	public bool IsBoss;
	public bool IsSystem;
}
