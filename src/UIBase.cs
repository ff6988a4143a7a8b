using UnityEngine;

/// <summary>
/// Base of every screen: Open shows it, Close hides it; with no animation player the opening finishes at once.
/// </summary>
public class UIBase : MonoBehaviour
{
	public enum UI_AnimationStatus
	{
		UAS_OPENING
	}

	public bool Opened { get; private set; }

	public virtual void Open ( UIButtonPlayAnimation AniPlayer )
	{
		gameObject.SetActive ( true );
		Opened	= true;
	}

	public virtual void Close ( UIButtonPlayAnimation AniPlayer )
	{
		Close ();
	}

	public void Close ()
	{
		gameObject.SetActive ( false );
		Opened	= false;
	}

	public virtual void WhenAnimationFinish ( UI_AnimationStatus status )
	{
	}
}
