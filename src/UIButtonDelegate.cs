using UnityEngine;

/// <summary>
/// Relays NGUI's OnClick / OnPress of its object to the screen's handlers; Tag tells buttons that share a handler apart.
/// </summary>
public class UIButtonDelegate : MonoBehaviour
{
	public delegate void eventHandler ( object sender, object e );

	public int Tag;
	public eventHandler OnClick_Event;
	public eventHandler OnPress_Event;

	public static UIButtonDelegate Get ( GameObject go, int tag )
	{
		UIButtonDelegate _delegate	= go.GetComponent<UIButtonDelegate> ();
		if ( _delegate == null )
		{
			_delegate	= go.AddComponent<UIButtonDelegate> ();
		}
		_delegate.Tag	= tag;
		return _delegate;
	}

	private void OnClick ()
	{
		if ( OnClick_Event != null )
		{
			OnClick_Event ( this, null );
		}
	}

	private void OnPress ( bool isPressed )
	{
		if ( OnPress_Event != null )
		{
			OnPress_Event ( this, isPressed );
		}
	}
}
