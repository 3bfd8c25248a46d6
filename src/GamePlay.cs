public class GamePlay
{
	public	static	GameState	currentState;		//	set back to Playing when a tutorial overlay hides
}
