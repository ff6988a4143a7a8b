/// <summary>
/// The tutorial; while it locks the screen other input is ignored.
/// </summary>
public class BeginerManager
{
	public bool IsLock;
}
