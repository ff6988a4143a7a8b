using System;

/// <summary>
/// Training in the barracks: the seconds the queue needs and when that was last taken from the server.
/// </summary>
public class TroopManager
{
	public int TotalTrainingNeedSeconds;
	public int LastTotalTrainingNeedSeconds;
	public DateTime LastServerDateTime;
}
