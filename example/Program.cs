// The start: plays the host's part. It builds level 0 in code, as the engine would load its scene,
// plays the Play/Restart demo frame by frame, then shows the tutorial overlays, printing what changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	private	const	float		frameLength		= 0.1f;
	private	static	readonly	string[]	overlayNames	= { "TutBomb", "TutColorBomb", "TutSpider", "TutClock", "TutDestroy2", "TutPush" };
	private	static	readonly	string[]	overlayParts	= { "Finger", "Pumkin", "Blocks", "Blocks2", "BlocksRed", "Explosion" };

	private	static	Dictionary<string, string>	shown	= new Dictionary<string, string>();
	private	static	float						time;
	private	static	Rigidbody					cube;
	private	static	SetTextColor				label;
	private	static	LookAt						turret;

	static void Main()
	{
		Engine.levels[0]	= BuildLevel;
		Application.LoadLevel( 0 );
		RunUntil( 0.1f, () => false, ShowLevel );

		Console.WriteLine( "-- click Play" );
		Engine.click		= new Vector2( Screen.width / 2, 73 );
		RunUntil( 10, () => Engine.buttonsDrawn.Any( b => b.text == "Restart" ), ShowLevel );

		Console.WriteLine( "-- click Restart" );
		Engine.click		= new Vector2( Screen.width / 2, 73 );
		RunUntil( 0.2f, () => false, ShowLevel );

		GameObject		overlay	= BuildOverlay();
		Transform[]		parts	= overlayParts.Select( overlay.transform.Find ).Append( overlay.transform.Find( "Pumkin" ).Find( "Arrow" ) ).ToArray();
		foreach( string overlayName in overlayNames )
		{
			Console.WriteLine( $"-- show the overlay as {overlayName}" );
			overlay.name	= overlayName;
			overlay.SetActive( true );
			RunUntil( 4.5f, () => false, () => ShowOverlay( parts ) );
			overlay.SetActive( false );
		}
		Console.WriteLine( $"-- overlay hidden: GamePlay.currentState {GamePlay.currentState}, time scale {Time.timeScale}" );
	}

	/// <summary>
	/// Level 0: a Menu in Play mode, a SequencePlayer whose sequence punches the cube, blends the
	/// label's colour, points the turret at the cube and switches the menu to Restart.
	/// </summary>
	public static void BuildLevel()
	{
		Menu			menu	= new GameObject( "Menu" ).AddComponent<Menu>();
		GameObject		box		= new GameObject( "Cube" );
		cube					= box.AddComponent<Rigidbody>();
		label					= new GameObject( "Label" ).AddComponent<SetTextColor>();
		turret					= new GameObject( "Turret" ).AddComponent<LookAt>();
		turret.rotSpeed			= 3;
		turret.transform.position	= new Vector3( -4, 0, 0 );

		SequencePlayer	player	= new GameObject( "Sequence Player" ).AddComponent<SequencePlayer>();
		player.playAtStart		= false;
		player.sequenceArray	= new[] { new Sequence { name = "Demo", steps = new[] {
			new Sequence.Step { target = box.AddComponent<PunchMe>(),	member = "RightInTheFace",	value = new Vector3( 0, 0, 2 ),	duration = 0.5f },
			new Sequence.Step { target = label,							member = "color",			value = new Color( 1, 0, 0 ),	duration = 1 },
			new Sequence.Step { target = turret,						member = "lookAtTarget",	value = box.transform,			duration = 1 },
			new Sequence.Step { target = menu,							member = "menuMode",		value = new PolyTypeObject.PolyEnum( typeof(MenuMode), "Restart" ) },
		} } };
	}

	/// <summary>
	/// The tutorial overlay, hidden, with the children that Tutorial finds, sized in pixels under a
	/// root that scales pixels to world units.
	/// </summary>
	public static GameObject BuildOverlay()
	{
		GameObject	overlay			= new GameObject( "Overlay" );
		overlay.SetActive( false );
		overlay.transform.localScale	= Vector3.one / 300;

		foreach( string part in overlayParts )
		{
			new GameObject( part ).transform.parent	= overlay.transform;
		}
		overlay.transform.Find( "Finger" ).localScale	= new Vector3( 100, 100, 1 );
		overlay.transform.Find( "BlocksRed" ).gameObject.SetActive( false );
		overlay.transform.Find( "Explosion" ).gameObject.SetActive( false );

		GameObject	pumkin			= overlay.transform.Find( "Pumkin" ).gameObject;
		pumkin.AddComponent<UISprite>().spriteName	= "tutorial_block";
		TweenPosition	bob			= pumkin.AddComponent<TweenPosition>();
		bob.from					= new Vector3( 0, -63.42f, 0 );
		bob.to						= new Vector3( 0, -53.42f, 0 );
		new GameObject( "Arrow" ).transform.parent	= pumkin.transform;

		overlay.AddComponent<Tutorial>();
		return overlay;
	}

	private static void RunUntil( float seconds, Func<bool> done, Action show )
	{
		for( float end = time + seconds; time < end - 1e-4f && !done(); time += frameLength )
		{
			Engine.RunFrame( frameLength );
			show();
		}
	}

	private static void ShowLevel()
	{
		Show( "buttons", string.Join( ", ", Engine.buttonsDrawn.Select( b => $"{b.text} {b.rect}" ) ) );
		Show( "cube position", cube.transform.position );
		Show( "label colour", label.color );
		Show( "turret rotation", turret.transform.rotation );
	}

	private static void ShowOverlay( Transform[] parts )
	{
		Show( "time scale", Time.timeScale );
		foreach( Transform part in parts )
		{
			UISprite	sprite	= part.GetComponent<UISprite>();
			Show( part.name, $"{( part.gameObject.activeSelf ? "shown" : "hidden" )} at {part.localPosition} scale {part.localScale}{( sprite != null ? " sprite " + sprite.spriteName : "" )}" );
		}
	}

	/// <summary>
	/// Prints the value with the time when it differs from the last one shown under that name.
	/// </summary>
	private static void Show( string what, object value )
	{
		string	text	= value.ToString();

		if( !shown.TryGetValue( what, out string last ) || last != text )
		{
			shown[what]	= text;
			Console.WriteLine( $"{time + frameLength:0.0}s  {what}: {text}" );
		}
	}
}
