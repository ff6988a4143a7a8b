// Stand-in for the NGUI toolkit's widgets: they hold what the game sets (text, colour, sprite, depth) and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Center
	}

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public GameObject cachedGameObject { get { return gameObject; } }

	public Transform cachedTransform { get { return transform; } }
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline
	}

	public string text = "";
	public Effect effectStyle;
	public Color effectColor;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlicedSprite : UISprite
{
}

public class UIPanel : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIButton : MonoBehaviour
{
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIButtonOffset : MonoBehaviour
{
}

public class UIButtonSound : MonoBehaviour
{
}

public class UIButtonPlayAnimation : MonoBehaviour
{
}

/// <summary>
/// Only the start value is held here; NGUI's TweenAlpha also fades the widget's alpha over time.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 1;
}
