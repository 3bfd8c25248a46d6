// A small working replacement for the NGUI widgets that Tutorial calls: UISprite and TweenPosition,
// with only their called members. There is no art: a sprite is only its name.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public	string	spriteName;

	/// <summary>
	/// Snaps the sprite's local position to whole pixels.
	/// </summary>
	public void MakePixelPerfect()
	{
		Vector3	at				= transform.localPosition;
		transform.localPosition	= new Vector3( Mathf.RoundToInt( at.x ), Mathf.RoundToInt( at.y ), Mathf.RoundToInt( at.z ) );
	}
}

/// <summary>
/// While enabled, moves the local position back and forth between from and to, one way a second,
/// on frame time whatever the time scale.
/// </summary>
public class TweenPosition : MonoBehaviour
{
	public	Vector3	from;
	public	Vector3	to;
	private	float	elapsed;

	void Update()
	{
		elapsed					+= Time.unscaledDeltaTime;
		float	leg				= elapsed % 2;
		transform.localPosition	= Vector3.Lerp( from, to, leg < 1 ? leg : 2 - leg );
	}
}
