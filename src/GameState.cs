/// <summary>
/// Holds a single named state, Playing; tests also cast the number 1 to it.
/// </summary>
public enum GameState
{
	Playing
}
