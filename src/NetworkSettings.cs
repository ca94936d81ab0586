/// <summary>
/// Static network constants shared by the game: the master-server game name and the server port.
/// </summary>
public class NetworkSettings
{
	public static string gameName = "Fusion 2.15";
	public static int serverPort = 15289;
}
