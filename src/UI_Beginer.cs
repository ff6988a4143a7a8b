/// <summary>
/// Screen 26, the beginner and feedback screen of the larger game; only the style that other screens set lives here.
/// </summary>
public class UI_Beginer : UIBase
{
	public enum UIStyle
	{
		Beginer,
		FeedBack
	}

	public static UIStyle Style;

	public static void SetUIStyle ( UIStyle style )
	{
		Style	= style;
	}
}
