/// <summary>
/// Facebook as the community platform: binding logs in and records the bind in the system file.
/// </summary>
public class FbManager : ISocial
{
	public string UserId;

	public void IBind ()
	{
		FbSignIn.Login ( delegate ( string userId )
		{
			UserId	= userId;
			Main.SystemFile.CommunityBind	= eLoginType.LoginType_FB;
		} );
	}
}
