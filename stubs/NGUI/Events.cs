// Stand-in for the NGUI toolkit's input side: the camera's focus flag and the click listener. A click is SendMessage("OnClick") on the object, as NGUI's camera does.
using UnityEngine;

public static class UICamera
{
	/// <summary>True while a text input has the keyboard.</summary>
	public static bool inputHasFocus;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	private void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
			listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	/// <summary>The game's second form; the two numbers it passes (int.MaxValue) change nothing here.</summary>
	public static UIEventListener Get(GameObject go, int a, int b)
	{
		return Get(go);
	}
}
