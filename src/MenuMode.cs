/// <summary>
/// Which single button Menu draws.
/// </summary>
public enum MenuMode
{
	Play,
	Restart
}
