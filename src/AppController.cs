// The game's shared state: the flags and values its scripts hand on to each other.
public static class AppController
{
	/// <summary>
	/// Level.Play sets every field here to zero or false before each level.
	/// </summary>
	public static float speed;
	public static int GoToLevel;
	public static bool speedLimit, IsCameraChanger, IsOver, IsReadyToGo, IsMidPoint, stop, _go, IsFreez, StopCamera, gameEnd;
}
