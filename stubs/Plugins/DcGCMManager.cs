// Stand-in for the GCM push plugin: the four events the game listens to, raised by the device side through Raise.
using System;

public static class DcGCMManager
{
	public static event Action<string> onGetRegIdEvent;
	public static event Action<string> onUnRegIdEvent;
	public static event Action<string> onErrorEvent;
	public static event Action<string> onRecoverableErrorEvent;

	public enum Kind
	{
		GetRegId,
		UnRegId,
		Error,
		RecoverableError
	}

	/// <summary>The device side delivers one push-service event.</summary>
	public static void Raise(Kind kind, string value)
	{
		Action<string> handler = kind == Kind.GetRegId ? onGetRegIdEvent : kind == Kind.UnRegId ? onUnRegIdEvent : kind == Kind.Error ? onErrorEvent : onRecoverableErrorEvent;
		if (handler != null)
			handler(value);
	}
}
