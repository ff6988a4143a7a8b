using UnityEngine;

/// <summary>
/// A list row that draws itself from one data object.
/// </summary>
public abstract class myShell : MonoBehaviour
{
	public abstract void GetData ( object vObj );
}
