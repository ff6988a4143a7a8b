// Stand-in for the Facebook sign-in SDK: no sign-in service is reached; the login answers with a local user id.
using System;

public static class FbSignIn
{
	public static void Login(Action<string> onLoggedIn)
	{
		Console.WriteLine("Facebook login");
		onLoggedIn("local-fb-user");
	}
}
