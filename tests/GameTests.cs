/*
 * Checks the game scripts by running them on the stub engine. Each test registers a builder as
 * level 0, loads it, and steps whole frames of 0.1 seconds, with an optional click that lasts only
 * the first frame. It then asserts on velocities, colours, drawn buttons, overlay parts and the
 * time scale. The engine's scene, clocks, time scale and GamePlay.currentState are statics that
 * every test shares, which is why parallel runs are turned off.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Half of the stub's 800-pixel screen width; 73 falls within the button's rows, 58 up to 88.
	/// </summary>
	static readonly Vector2		buttonMiddle	= new Vector2( 400, 73 );

	/// <summary>
	/// Resets the time scale because an earlier test may leave it at 0 when an overlay freezes
	/// time. LoadLevel then destroys the previous scene and runs build to make the new one.
	/// </summary>
	static void Load( Action build )
	{
		Time.timeScale		= 1;
		Engine.levels[0]	= build;
		Application.LoadLevel( 0 );
	}

	/// <summary>
	/// A null click also clears any click left over from before. The engine clears a click after
	/// one frame, so it lands only in the first frame.
	/// </summary>
	static void Run( float seconds, Vector2? click = null )
	{
		Engine.click	= click;
		// Rounding is needed because seconds / 0.1f is rarely a whole number: 0.9f gives 9 frames
		// and 3 gives 30.
		for( int frame = 0; frame < Math.Round( seconds / 0.1f ); frame++ )
		{
			Engine.RunFrame( 0.1f );
		}
	}

	/// <summary>
	/// With the default duration of 0, a tweened step is set at once and any other step waits zero
	/// seconds.
	/// </summary>
	static Sequence.Step Step( Object target, string member, PolyTypeObject value, float duration = 0 )
	{
		return new Sequence.Step { target = target, member = member, value = value, duration = duration };
	}

	/// <summary>
	/// Start and the first Update run in the first frame after Load. The target lies 90 degrees
	/// away. The expected values show each 0.1 s frame covering half of the remaining angle: 45
	/// degrees, then 45 + 22.5 = 67.5. That half equals rotSpeed 5 × deltaTime 0.1.
	/// </summary>
	[Fact]
	public void LookAtCoversPartOfTheRemainingAngleEachFrameAndStaysWithoutATarget()
	{
		LookAt	turret	= null, idle = null;
		Load( () =>
		{
			turret				= new GameObject( "Turret" ).AddComponent<LookAt>();
			idle				= new GameObject( "Idle" ).AddComponent<LookAt>();
			turret.rotSpeed		= 5;
			turret.lookAtTarget	= new GameObject( "Target" ).transform;
			turret.lookAtTarget.position	= new Vector3( 1, 0, 0 );
		} );

		Run( 0.1f );
		Assert.Equal( 45, Heading( turret ), 2 );
		Run( 0.1f );
		Assert.Equal( 67.5, Heading( turret ), 2 );
		Assert.Equal( 0, Heading( idle ), 2 );
	}

	/// <summary>
	/// Turns the forward axis by the rotation and gives its yaw from +z toward +x in degrees, so
	/// facing (1, 0, 0) reads 90.
	/// </summary>
	static double Heading( LookAt turner )
	{
		Vector3	facing	= turner.transform.rotation * new Vector3( 0, 0, 1 );
		return Math.Atan2( facing.x, facing.z ) * 180 / Math.PI;
	}

	/// <summary>
	/// The punch happens before any frame. Strength 4 over mass 2 gives velocity 2, and five frames
	/// of 0.1 s each move z by 0.2, ending at 1.
	/// </summary>
	[Fact]
	public void PunchChangesVelocityByStrengthOverMassAndTheBodyMoves()
	{
		PunchMe	cube	= null;
		Load( () =>
		{
			GameObject	box		= new GameObject( "Cube" );
			box.AddComponent<Rigidbody>().mass	= 2;
			cube		= box.AddComponent<PunchMe>();
		} );

		cube.RightInTheFace( new Vector3( 0, 0, 4 ) );
		Run( 0.5f );
		Assert.Equal( new Vector3( 0, 0, 2 ), cube.rigidbody.velocity );
		Assert.Equal( 1, cube.transform.position.z, 4 );
	}

	/// <summary>
	/// Hidden is deactivated before its SetTextColor is added, so that behaviour never gets Awake.
	/// The test expects its colour to read white even after being set.
	/// </summary>
	[Fact]
	public void TextColorSetsTheRendererMaterialAndReadsWhiteWithoutARenderer()
	{
		SetTextColor	label	= null, unwoken = null;
		Load( () =>
		{
			label		= new GameObject( "Label" ).AddComponent<SetTextColor>();
			GameObject	hidden	= new GameObject( "Hidden" );
			hidden.SetActive( false );
			unwoken		= hidden.AddComponent<SetTextColor>();
		} );

		label.color		= new Color( 1, 0, 0 );
		Assert.Equal( new Color( 1, 0, 0 ), label.GetComponent<Renderer>().material.color );
		Assert.Equal( new Color( 1, 0, 0 ), label.color );
		unwoken.color	= new Color( 1, 0, 0 );
		Assert.Equal( Color.white, unwoken.color );
	}

	/// <summary>
	/// The expected rect is x = 400 − 65, which centres a 130-wide button. The click at x 334 is
	/// one pixel left of it and misses. The click in the middle reloads level 0, which reruns the
	/// lambda and assigns menu anew. The old menu now equals null because loading marks it
	/// destroyed.
	/// </summary>
	[Fact]
	public void RestartDrawsOneCentredButtonAndOnlyAClickInsideReloadsLevelZero()
	{
		Menu	menu	= null;
		Load( () => ( menu = new GameObject( "Menu" ).AddComponent<Menu>() ).menuMode = MenuMode.Restart );
		Menu	first	= menu;

		Run( 0.1f, new Vector2( 334, 73 ) );
		Assert.Equal( ( "Restart", new Rect( 335, 58, 130, 30 ) ), Assert.Single( Engine.buttonsDrawn ) );
		Assert.Same( first, menu );

		Run( 0.1f, buttonMiddle );
		Assert.NotSame( first, menu );
		Assert.True( first == null );
	}

	/// <summary>
	/// The first frame without a click lets Start run. The sequence steps wait 0.5 + 1 + 1 seconds,
	/// so 3 seconds of frames lets the last step switch the menu to Restart. The second level has a
	/// Menu but no SequencePlayer, and after the click it still draws Play.
	/// </summary>
	[Fact]
	public void PlayClickPlaysTheFirstSequenceAndDoesNothingWithoutAPlayer()
	{
		Load( Program.BuildLevel );
		Run( 0.1f );
		Menu			menu	= (Menu)Object.FindObjectOfType( typeof(Menu) );
		SetTextColor	label	= (SetTextColor)Object.FindObjectOfType( typeof(SetTextColor) );
		LookAt			turret	= (LookAt)Object.FindObjectOfType( typeof(LookAt) );

		Run( 0.1f, buttonMiddle );
		Run( 3 );
		Assert.True( ( (Rigidbody)Object.FindObjectOfType( typeof(Rigidbody) ) ).velocity.z > 0 );
		Assert.Equal( new Color( 1, 0, 0 ), label.color );
		Assert.Same( Object.FindObjectOfType( typeof(PunchMe) ), turret.lookAtTarget.GetComponent<PunchMe>() );
		Assert.Equal( MenuMode.Restart, menu.menuMode );

		Load( () => new GameObject( "Menu" ).AddComponent<Menu>() );
		Run( 0.1f, buttonMiddle );
		Assert.Equal( "Play", Assert.Single( Engine.buttonsDrawn ).text );
	}

	/// <summary>
	/// The first sequence, named Restart, runs at start. Play("Play") takes effect at once because
	/// a coroutine's first step runs inside StartCoroutine and this step has no duration. An
	/// unknown name, an empty array and a null array are all expected to leave the mode unchanged
	/// without throwing.
	/// </summary>
	[Fact]
	public void PlayerPlaysTheFirstSequenceAtStartAndOthersByName()
	{
		Menu			menu	= null;
		SequencePlayer	player	= null;
		Load( () =>
		{
			menu			= new GameObject( "Menu" ).AddComponent<Menu>();
			player			= new GameObject( "Player" ).AddComponent<SequencePlayer>();
			player.sequenceArray	= new[]
			{
				new Sequence { name = "Restart", steps = new[] { Step( menu, "menuMode", new PolyTypeObject.PolyEnum( typeof(MenuMode), "Restart" ) ) } },
				new Sequence { name = "Play", steps = new[] { Step( menu, "menuMode", new PolyTypeObject.PolyEnum( typeof(MenuMode), "Play" ) ) } },
			};
		} );

		Run( 0.1f );
		Assert.Equal( MenuMode.Restart, menu.menuMode );
		player.Play( "Play" );
		Assert.Equal( MenuMode.Play, menu.menuMode );
		player.Play( "Pause" );
		player.sequenceArray	= new Sequence[0];
		player.Play();
		player.sequenceArray	= null;
		player.Play();
		Assert.Equal( MenuMode.Play, menu.menuMode );
	}

	/// <summary>
	/// StartCoroutine runs the method step at once, so velocity is set before any frame. A zero
	/// wait still resumes only in a later frame. So the first frame sets the menu and the next
	/// starts the blend at t = 0. Five more frames of 0.1 s give t = 0.5, taking green from white's
	/// 1 to 0.5.
	/// </summary>
	[Fact]
	public void SequenceCallsMethodsSetsSwitchedMembersAndBlendsTweenedOnes()
	{
		SetTextColor	label	= null;
		PunchMe			cube	= null;
		Menu			menu	= null;
		Load( () =>
		{
			label	= new GameObject( "Label" ).AddComponent<SetTextColor>();
			cube	= new GameObject( "Cube" ).AddComponent<PunchMe>();
			cube.gameObject.AddComponent<Rigidbody>();
			menu	= new GameObject( "Menu" ).AddComponent<Menu>();
		} );
		Sequence	sequence	= new Sequence { steps = new[]
		{
			Step( cube, "RightInTheFace", new Vector3( 0, 3, 0 ) ),
			Step( menu, "menuMode", new PolyTypeObject.PolyEnum( typeof(MenuMode), "Restart" ) ),
			Step( label, "color", new Color( 0, 0, 0 ), 1 ),
		} };

		menu.StartCoroutine( sequence.Play() );
		Assert.Equal( new Vector3( 0, 3, 0 ), cube.rigidbody.velocity );
		Run( 0.1f );
		Assert.Equal( MenuMode.Restart, menu.menuMode );
		Run( 0.6f );
		Assert.Equal( 0.5f, label.color.g, 2 );
		Run( 1 );
		Assert.Equal( new Color( 0, 0, 0 ), label.color );
	}

	/// <summary>
	/// Each plain value converts implicitly to a PolyTypeObject. Its value gives the same value
	/// back and its type gives the runtime type. An enum is the exception: its value is the enum
	/// member, while its type is PolyEnum. An empty PolyTypeObject gives null for both.
	/// </summary>
	[Fact]
	public void ValueAndTypeFollowEachKind()
	{
		GameObject			thing	= new GameObject( "Thing" );
		object[]			values	= { "text", 3, 1.5f, true, Color.white, new Vector2( 1, 2 ), new Vector3( 1, 2, 3 ), new Vector4( 1, 2, 3, 4 ), Quaternion.identity, thing };
		PolyTypeObject[]	polys	= { "text", 3, 1.5f, true, Color.white, new Vector2( 1, 2 ), new Vector3( 1, 2, 3 ), new Vector4( 1, 2, 3, 4 ), Quaternion.identity, thing };

		for( int n = 0; n < values.Length; n++ )
		{
			Assert.Equal( values[n], polys[n].value );
			Assert.Equal( values[n].GetType(), polys[n].type );
		}
		PolyTypeObject	restart	= new PolyTypeObject.PolyEnum( typeof(MenuMode), "Restart" );
		Assert.Equal( MenuMode.Restart, restart.value );
		Assert.Equal( typeof(PolyTypeObject.PolyEnum), restart.type );
		Assert.Null( new PolyTypeObject().value );
		Assert.Null( new PolyTypeObject().type );
	}

	/// <summary>
	/// A name the enum lacks, or no enum type at all, gives null.
	/// </summary>
	[Fact]
	public void PolyEnumFindsItsMemberByNameOrGivesNull()
	{
		Assert.Equal( MenuMode.Restart, new PolyTypeObject.PolyEnum( typeof(MenuMode), "Restart" ).toEnum );
		Assert.Null( new PolyTypeObject.PolyEnum( typeof(MenuMode), "Pause" ).toEnum );
		Assert.Null( new PolyTypeObject.PolyEnum().toEnum );
	}

	/// <summary>
	/// At half way the int 0 to 3 is expected as 2, so 1.5 rounds to 2. Strings, bools, enums and
	/// objects switch to the target at 0.5. The second assert ties CanBeTweened to whether t = 0.49
	/// already moves away from the start. A null start on a tweenable kind gives null.
	/// </summary>
	[Fact]
	public void LerpBlendsTweenableKindsSwitchesTheOthersAtHalfAndCanBeTweenedAgrees()
	{
		GameObject			a		= new GameObject( "A" ), b = new GameObject( "B" );
		Quaternion			turned	= Quaternion.LookRotation( new Vector3( 1, 0, 0 ) );
		PolyTypeObject[]	from	= { 0, 0f, new Color( 0, 0, 0, 0 ), Vector2.zero, Vector3.zero, Vector4.zero, Quaternion.identity, "a", false, new PolyTypeObject.PolyEnum( typeof(MenuMode), "Play" ), a };
		PolyTypeObject[]	to		= { 3, 1f, Color.white, new Vector2( 2, 2 ), new Vector3( 2, 2, 2 ), new Vector4( 2, 2, 2, 2 ), turned, "b", true, new PolyTypeObject.PolyEnum( typeof(MenuMode), "Restart" ), b };
		object[]			middle	= { 2, 0.5f, new Color( 0.5f, 0.5f, 0.5f, 0.5f ), new Vector2( 1, 1 ), new Vector3( 1, 1, 1 ), new Vector4( 1, 1, 1, 1 ), Quaternion.Slerp( Quaternion.identity, turned, 0.5f ), "b", true, MenuMode.Restart, b };

		for( int n = 0; n < from.Length; n++ )
		{
			Assert.Equal( middle[n], PolyTypeObject.Lerp( from[n].value, to[n].value, 0.5f, from[n].current ) );
			Assert.Equal( from[n].CanBeTweened(), !from[n].value.Equals( PolyTypeObject.Lerp( from[n].value, to[n].value, 0.49f, from[n].current ) ) );
			if( from[n].CanBeTweened() )
			{
				Assert.Null( PolyTypeObject.Lerp( null, to[n].value, 0.5f, from[n].current ) );
			}
		}
	}

	/// <summary>
	/// Loading another level marks the held GameObject destroyed, and the stub's equality then
	/// treats it as null, so both value and type read null.
	/// </summary>
	[Fact]
	public void ADestroyedObjectReadsAsNull()
	{
		PolyTypeObject	held	= null;
		Load( () => held = new GameObject( "Doomed" ) );

		Load( () => { } );
		Assert.Null( held.value );
		Assert.Null( held.type );
	}

	/// <summary>
	/// Activating the overlay sets the time scale to 0 at once. After the test sets it back to 1,
	/// nine frames later it reads 0 again. With the scale at 0, deltaTime is 0, so the finger's
	/// timing here runs on unscaled frame time. The finger shrinks by 10 at 1.0 s, is back at 1.3
	/// s, and is hidden by 1.6 s along with Blocks.
	/// </summary>
	[Fact]
	public void AnOverlayFreezesTimeWhileItsLoopTapsAndHides()
	{
		GameObject	overlay	= null;
		Load( () => overlay = Program.BuildOverlay() );
		Transform	finger	= overlay.transform.Find( "Finger" );
		Vector3		size	= finger.localScale;

		overlay.name	= "TutDestroy2";
		overlay.SetActive( true );
		Assert.Equal( 0, Time.timeScale );
		Time.timeScale	= 1;
		Run( 0.9f );
		Assert.Equal( 0, Time.timeScale );
		Assert.Equal( size, finger.localScale );
		Run( 0.1f );
		Assert.Equal( size - Vector3.one * 10, finger.localScale );
		Run( 0.3f );
		Assert.Equal( size, finger.localScale );
		Assert.True( finger.gameObject.activeSelf );
		Run( 0.3f );
		Assert.False( finger.gameObject.activeSelf );
		Assert.False( overlay.transform.Find( "Blocks" ).gameObject.activeSelf );
	}

	/// <summary>
	/// With the root scaled by 1/300, a world x of −0.4 for Blocks is a local x of −120 pixels.
	/// Blocks2 is expected at y 591.77 after 1.9 s and at 0 half a second later.
	/// </summary>
	[Fact]
	public void ThePushOverlaySlidesItsBlocksWhileTimeIsFrozen()
	{
		GameObject	overlay	= null;
		Load( () => overlay = Program.BuildOverlay() );
		overlay.name	= "TutPush";
		overlay.SetActive( true );

		Run( 1.9f );
		Assert.Equal( 591.77f, overlay.transform.Find( "Blocks2" ).localPosition.y, 2 );
		Run( 0.5f );
		Assert.Equal( 0, overlay.transform.Find( "Blocks2" ).localPosition.y, 2 );
		Assert.Equal( -0.4f, overlay.transform.Find( "Blocks" ).position.x, 4 );
	}

	/// <summary>
	/// State is set to the unnamed value 1 so that the assert shows hiding writes Playing back.
	/// Deactivation clears the behaviour's coroutines in the stub, so the finger keeps the tapped
	/// scale it had when hidden. An unknown name then only freezes time, leaving the finger shown
	/// and unchanged for 3 seconds.
	/// </summary>
	[Fact]
	public void HidingStopsTheLoopAndSetsPlayingAndAnUnknownNameOnlyFreezesTime()
	{
		GameObject	overlay	= null;
		Load( () => overlay = Program.BuildOverlay() );
		Transform	finger	= overlay.transform.Find( "Finger" );
		overlay.name	= "TutDestroy2";
		overlay.SetActive( true );
		Run( 1 );
		Vector3		tapped	= finger.localScale;

		GamePlay.currentState	= (GameState)1;
		overlay.SetActive( false );
		Assert.Equal( GameState.Playing, GamePlay.currentState );
		Assert.Equal( 1, Time.timeScale );

		overlay.name	= "TutUnknown";
		overlay.SetActive( true );
		Assert.Equal( 0, Time.timeScale );
		Run( 3 );
		Assert.Equal( tapped, finger.localScale );
		Assert.True( finger.gameObject.activeSelf );
	}
}
