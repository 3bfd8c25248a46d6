// A plain stand-in for the Unity engine, the host of the scripts in src/. It holds only the members
// the scripts call, plus Engine, the host's side: a scene of GameObjects run frame by frame, with
// the messages, coroutines, physics, GUI clicks and level loading the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal	bool	destroyed;

		public virtual string	name	{ get; set; }

		/// <summary>
		/// The engine's null check: a destroyed object equals null.
		/// </summary>
		public static bool		operator ==( Object a, Object b )	{	return ReferenceEquals( a, b ) || ( IsDead( a ) && IsDead( b ) );	}
		public static bool		operator !=( Object a, Object b )	{	return !( a == b );	}
		public override bool	Equals( object other )				{	return base.Equals( other );	}
		public override int		GetHashCode()						{	return base.GetHashCode();	}
		private static bool		IsDead( Object obj )				{	return ReferenceEquals( obj, null ) || obj.destroyed;	}

		/// <summary>
		/// The first component of that type on an active object of the scene, or null.
		/// </summary>
		public static Object	FindObjectOfType( Type type )
		{
			return Engine.objects.Where( o => o.activeInHierarchy ).SelectMany( o => o.components ).FirstOrDefault( type.IsInstanceOfType );
		}
	}

	public class GameObject : Object
	{
		internal	List<Component>	components	= new List<Component>();
		public		Transform		transform	{ get; private set; }
		public		bool			activeSelf	{ get; private set; }

		public GameObject( string name )
		{
			this.name	= name;
			activeSelf	= true;
			transform	= new Transform { gameObject = this };
			components.Add( transform );
			Engine.objects.Add( this );
		}

		public bool activeInHierarchy
		{
			get	{	return activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy );	}
		}

		public T			AddComponent<T>() where T : Component	{	return (T)AddComponent( typeof(T) );	}
		public T			GetComponent<T>() where T : Component	{	return (T)components.FirstOrDefault( c => c is T );	}

		/// <summary>
		/// Adds first what a [RequireComponent] on the type names. On an active object the new
		/// behaviour gets Awake and OnEnable at once.
		/// </summary>
		private Component	AddComponent( Type type )
		{
			foreach( RequireComponentAttribute required in type.GetCustomAttributes( typeof(RequireComponentAttribute), true ) )
			{
				if( !components.Any( required.type.IsInstanceOfType ) )
				{
					AddComponent( required.type );
				}
			}

			Component	component	= (Component)Activator.CreateInstance( type );
			component.gameObject	= this;
			components.Add( component );

			if( activeInHierarchy && component is MonoBehaviour )
			{
				( (MonoBehaviour)component ).Activate( true );
			}
			return component;
		}

		/// <summary>
		/// Sends OnEnable or OnDisable to the behaviours on this object and below it whose state
		/// changes; deactivating stops their coroutines.
		/// </summary>
		public void SetActive( bool value )
		{
			bool	wasActive	= activeInHierarchy;
			activeSelf			= value;

			if( wasActive != activeInHierarchy )
			{
				Propagate( value );
			}
		}

		private void Propagate( bool active )
		{
			foreach( MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray() )
			{
				behaviour.Activate( active );
			}
			foreach( Transform child in transform.children.ToArray() )
			{
				if( child.gameObject.activeSelf )
				{
					child.gameObject.Propagate( active );
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject		gameObject	{ get; internal set; }
		public Transform		transform	{ get { return gameObject.transform; } }
		public Rigidbody		rigidbody	{ get { return GetComponent<Rigidbody>(); } }
		public Renderer			renderer	{ get { return GetComponent<Renderer>(); } }
		public override string	name		{ get { return gameObject.name; } set { gameObject.name = value; } }

		public T				GetComponent<T>() where T : Component	{	return gameObject.GetComponent<T>();	}
	}

	public class Behaviour : Component
	{
		public	bool	enabled	= true;
	}

	public class MonoBehaviour : Behaviour
	{
		private class Routine
		{
			public	IEnumerator	body;
			public	int			frame;			//	the frame of its last step
			public	double		resumeAt;		//	the clock at which its wait ends
			public	bool		realtime;		//	waits on the unscaled clock
			public	bool		endOfFrame;		//	waits for the end of the frame
		}

		private		List<Routine>	routines	= new List<Routine>();
		private		bool			awoken;
		internal	bool			started;

		public void StartCoroutine( IEnumerator routine )
		{
			Routine	running	= new Routine { body = routine };
			routines.Add( running );
			Step( running );
		}

		private void Step( Routine routine )
		{
			if( !routine.body.MoveNext() )
			{
				routines.Remove( routine );
				return;
			}

			WaitForSeconds			wait			= routine.body.Current as WaitForSeconds;
			WaitForSecondsRealtime	realtimeWait	= routine.body.Current as WaitForSecondsRealtime;
			routine.frame			= Engine.frameCount;
			routine.endOfFrame		= routine.body.Current is WaitForEndOfFrame;
			routine.realtime		= realtimeWait != null;
			routine.resumeAt		= routine.realtime ? Engine.clock + realtimeWait.seconds : Engine.gameClock + ( wait != null ? wait.seconds : 0 );
		}

		/// <summary>
		/// Steps the coroutines whose wait is over: at the end of the frame those waiting for it,
		/// otherwise those waiting for a later frame or for game time (real time for a realtime wait)
		/// to pass.
		/// </summary>
		internal void Resume( bool endOfFrame )
		{
			foreach( Routine routine in routines.ToArray() )
			{
				if( routines.Contains( routine ) && routine.endOfFrame == endOfFrame && ( endOfFrame || ( routine.frame < Engine.frameCount && ( routine.realtime ? Engine.clock : Engine.gameClock ) >= routine.resumeAt - 1e-4 ) ) )
				{
					Step( routine );
				}
			}
		}

		internal void Activate( bool active )
		{
			if( active && !awoken )
			{
				awoken	= true;
				Send( "Awake" );
			}
			if( !active )
			{
				routines.Clear();
			}
			if( enabled )
			{
				Send( active ? "OnEnable" : "OnDisable" );
			}
		}

		/// <summary>
		/// Calls the message of that name where this behaviour has one, whatever its access.
		/// </summary>
		internal void Send( string message )
		{
			MethodInfo	method	= GetType().GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );

			if( method != null )
			{
				method.Invoke( this, BindingFlags.DoNotWrapExceptions, null, null, null );
			}
		}
	}

	public class Transform : Component
	{
		internal	List<Transform>	children		= new List<Transform>();
		private		Transform		parentTransform;
		public		Vector3			localPosition;
		public		Quaternion		localRotation	= Quaternion.identity;
		public		Vector3			localScale		= Vector3.one;

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent
		{
			get	{	return parentTransform;	}
			set
			{
				Vector3	world	= position;

				if( parentTransform != null )
				{
					parentTransform.children.Remove( this );
				}
				parentTransform	= value;
				if( value != null )
				{
					value.children.Add( this );
				}
				position		= world;
			}
		}

		public Vector3 position
		{
			get	{	return ToWorld( Vector3.zero );	}
			set	{	localPosition = parent == null ? value : parent.ToLocal( value );	}
		}

		public Quaternion rotation
		{
			get	{	return parent == null ? localRotation : parent.rotation * localRotation;	}
			set	{	localRotation = parent == null ? value : Quaternion.Inverse( parent.rotation ) * value;	}
		}

		/// <summary>
		/// A direct child of that name, active or not, or null.
		/// </summary>
		public Transform Find( string name )
		{
			return children.FirstOrDefault( child => child.name == name );
		}

		private Vector3 ToWorld( Vector3 point )
		{
			point	= localPosition + localRotation * Vector3.Scale( localScale, point );
			return parent == null ? point : parent.ToWorld( point );
		}

		private Vector3 ToLocal( Vector3 point )
		{
			point	= Quaternion.Inverse( localRotation ) * ( ( parent == null ? point : parent.ToLocal( point ) ) - localPosition );
			return new Vector3( point.x / localScale.x, point.y / localScale.y, point.z / localScale.z );
		}
	}

	public enum ForceMode
	{
		Impulse
	}

	public class Rigidbody : Component
	{
		public	Vector3	velocity;
		public	float	mass	= 1;

		/// <summary>
		/// An impulse, the only mode the scripts use, changes velocity by force / mass.
		/// </summary>
		public void AddForce( Vector3 force, ForceMode mode )
		{
			velocity	+= force / mass;
		}
	}

	public class Renderer : Component
	{
		private	Material	ownMaterial;

		/// <summary>
		/// This renderer's own material, made on first use.
		/// </summary>
		public Material material
		{
			get	{	return ownMaterial ?? ( ownMaterial = new Material() );	}
		}
	}

	public class Material : Object
	{
		public	Color	color	= Color.white;
	}

	[RequireComponent(typeof(Renderer))]
	public class TextMesh : Component
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponentAttribute : Attribute
	{
		public	Type	type;

		public RequireComponentAttribute( Type type )	{	this.type = type;	}
	}

	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute( string menuName )	{	}
	}

	public class WaitForSeconds
	{
		internal	float	seconds;

		public WaitForSeconds( float seconds )	{	this.seconds = seconds;	}
	}

	public class WaitForSecondsRealtime
	{
		internal	float	seconds;

		public WaitForSecondsRealtime( float seconds )	{	this.seconds = seconds;	}
	}

	public class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		public	static	float	deltaTime;				//	the frame's length times timeScale
		public	static	float	unscaledDeltaTime;		//	the frame's length
		public	static	float	timeScale	= 1;
	}

	public static class Screen
	{
		public	static	int		width	= 800;
	}

	public static class GUI
	{
		/// <summary>
		/// Records the button and returns true on the frame in which the host's click lands inside it.
		/// </summary>
		public static bool Button( Rect position, string text )
		{
			Engine.buttonsDrawn.Add( ( text, position ) );
			return Engine.click.HasValue && position.Contains( Engine.click.Value );
		}
	}

	public static class Application
	{
		/// <summary>
		/// Destroys every object of the scene, its active behaviours getting OnDisable, then builds
		/// the level that the host registered under that index.
		/// </summary>
		public static void LoadLevel( int index )
		{
			foreach( GameObject o in Engine.objects.Where( o => o.transform.parent == null ).ToArray() )
			{
				o.SetActive( false );
			}
			foreach( Object o in Engine.objects.SelectMany( o => o.components ).Concat<Object>( Engine.objects ) )
			{
				o.destroyed	= true;
			}
			Engine.objects.Clear();
			Engine.levels[ index ]();
		}
	}

	/// <summary>
	/// The host's side: the levels it registers, the click it hands to the GUI, the buttons drawn
	/// in the last frame, and the call that runs a frame.
	/// </summary>
	public static class Engine
	{
		public		static	readonly	Dictionary<int, Action>				levels			= new Dictionary<int, Action>();
		public		static	readonly	List<(string text, Rect rect)>		buttonsDrawn	= new List<(string text, Rect rect)>();
		public		static				Vector2?							click;
		internal	static	readonly	List<GameObject>					objects			= new List<GameObject>();
		internal	static				double								clock;
		internal	static				double								gameClock;
		internal	static				int									frameCount;

		/// <summary>
		/// Runs one frame of that many seconds: physics, then Start before a behaviour's first
		/// Update, Update, coroutines, LateUpdate, OnGUI and the coroutines waiting for the end of
		/// the frame, for each active, enabled behaviour. The click lasts this frame only.
		/// </summary>
		public static void RunFrame( float seconds )
		{
			frameCount++;
			clock					+= seconds;
			Time.unscaledDeltaTime	= seconds;
			Time.deltaTime			= seconds * Time.timeScale;
			gameClock				+= Time.deltaTime;
			buttonsDrawn.Clear();

			foreach( Rigidbody body in objects.Where( o => o.activeInHierarchy ).Select( o => o.GetComponent<Rigidbody>() ).Where( b => b != null ).ToArray() )
			{
				body.transform.position	+= body.velocity * Time.deltaTime;
			}
			SendToAll( b => { if( !b.started ) { b.started = true; b.Send( "Start" ); } } );
			SendToAll( b => b.Send( "Update" ) );
			SendToAll( b => b.Resume( false ) );
			SendToAll( b => b.Send( "LateUpdate" ) );
			SendToAll( b => b.Send( "OnGUI" ) );
			SendToAll( b => b.Resume( true ) );
			click	= null;
		}

		private static void SendToAll( Action<MonoBehaviour> call )
		{
			foreach( GameObject o in objects.ToArray() )
			{
				foreach( MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray() )
				{
					if( behaviour != null && behaviour.enabled && o.activeInHierarchy )
					{
						call( behaviour );
					}
				}
			}
		}
	}
}
