/// <summary>
/// The city screen's side of harvesting.
/// </summary>
public class MainSceneManager
{
	/// <summary>
	/// Sends the harvests the city screen has queued from taps on its buildings; that screen is not part of this
	/// code, so nothing is queued here.
	/// </summary>
	public void SendCollectMsg ( int delay )
	{
	}
}
