/// <summary>
/// A community platform the account can be bound to.
/// </summary>
public interface ISocial
{
	void IBind ();
}
