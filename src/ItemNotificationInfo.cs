/// <summary>
/// Holds one item notification's id, remaining time and message text.
/// </summary>
public class ItemNotificationInfo
{
	public int id;
	public int remaining_time;
	public string message;
}
