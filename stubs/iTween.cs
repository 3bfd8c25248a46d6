// A small working replacement for the iTween plugin, with only the members Tutorial calls: Hash,
// MoveTo (linear, in world space) and Stop. Its moves run on game time, or on real time with
// "ignoreTimeScale"; keys are read whatever their case.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType	{	none	}
	public enum EaseType	{	linear	}

	private class Move
	{
		public	Vector3	from;
		public	Vector3	to;
		public	float	time;
		public	float	elapsed;
		public	bool	ignoreTimeScale;
	}

	private	List<Move>	moves	= new List<Move>();

	/// <summary>
	/// Pairs the arguments into keys and values.
	/// </summary>
	public static Hashtable Hash( params object[] args )
	{
		Hashtable	table	= new Hashtable( StringComparer.OrdinalIgnoreCase );

		for( int n = 0; n + 1 < args.Length; n += 2 )
		{
			table[ args[n] ]	= args[n + 1];
		}
		return table;
	}

	/// <summary>
	/// Moves the object's world position to the "x", "y" and "z" given over "time" seconds; an
	/// axis not given stays.
	/// </summary>
	public static void MoveTo( GameObject target, Hashtable args )
	{
		Vector3	from	= target.transform.position;
		Vector3	to		= new Vector3( Axis( args, "x", from.x ), Axis( args, "y", from.y ), Axis( args, "z", from.z ) );
		iTween	tween	= target.GetComponent<iTween>() ?? target.AddComponent<iTween>();

		tween.moves.Add( new Move { from = from, to = to, time = Convert.ToSingle( args["time"] ), ignoreTimeScale = args.ContainsKey( "ignoretimescale" ) && (bool)args["ignoretimescale"] } );
	}

	public static void Stop( GameObject target )
	{
		iTween	tween	= target.GetComponent<iTween>();

		if( tween != null )
		{
			tween.moves.Clear();
		}
	}

	private static float Axis( Hashtable args, string axis, float current )
	{
		return args.ContainsKey( axis ) ? Convert.ToSingle( args[axis] ) : current;
	}

	void Update()
	{
		foreach( Move move in moves.ToArray() )
		{
			move.elapsed		+= move.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			transform.position	= Vector3.Lerp( move.from, move.to, move.elapsed / move.time );

			if( move.elapsed >= move.time )
			{
				moves.Remove( move );
			}
		}
	}
}
