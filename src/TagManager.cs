/// <summary>
/// Tags and layers the scene's objects carry.
/// </summary>
public class TagManager
{
	public const string parkingArea = "ParkingArea";
	public const string checkpoint = "Checkpoint";
	public const int obstacleLayer = 8;
}
