/// <summary>
/// A running server event: its time span (Delphi dates), the discount factors and the step now in force.
/// </summary>
public class EventInfo
{
	public const int MAX_EVENT = 32;

	public double Start_Time;
	public double End_Time;
	public ushort Step;
	public float[] Discount;
}
