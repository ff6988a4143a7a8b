using UnityEngine;

public class SoundManager
{
	/// <summary>
	/// There is no audio device here; the sound id is printed.
	/// </summary>
	public void PlaySound ( int id )
	{
		Debug.Log ( "Sound " + id );
	}
}
