/*
 * Draws one 130×30 button, centred horizontally with its centre 73 pixels from the top: Play
 * starts the first SequencePlayer found in the scene, and Restart reloads the first scene in the
 * build.
 */
using UnityEngine;

/// <summary>
/// Examples of play and restart demonstrated.
/// </summary>
public class Menu : MonoBehaviour
{
	public	MenuMode	menuMode;		//	play or restart

	void OnGUI()
	{
		Vector2	size	= new Vector2(130, 30);

		switch( menuMode )
		{
		case MenuMode.Play:
			if( GUI.Button( new Rect( (Screen.width - size.x) / 2, 73 - size.y/2, size.x, size.y ), "Play" ) )
			{
				SequencePlayer	player	= (SequencePlayer)FindObjectOfType(typeof(SequencePlayer));

				if( player != null )
				{
					player.Play();
				}
			}
			break;

		case MenuMode.Restart:
			if( GUI.Button( new Rect( (Screen.width - size.x) / 2, 73 - size.y/2, size.x, size.y ), "Restart" ) )
			{
				Application.LoadLevel(0);
			}
			break;
		}
	}
}
