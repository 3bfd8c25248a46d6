// Part of the plain stand-in for the Unity engine: the value types and maths the scripts call, with
// t clamped to 0..1 as in the engine. Quaternion maths is handed on to System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float	Lerp( float a, float b, float t )	{	return a + ( b - a ) * Clamp01( t );	}
		public static float	Clamp01( float value )				{	return Math.Clamp( value, 0f, 1f );	}
		public static int	RoundToInt( float f )				{	return (int)Math.Round( f );	}
	}

	public struct Vector2
	{
		public	float	x, y;

		public Vector2( float x, float y )	{	this.x = x;	this.y = y;	}

		public static Vector2	zero								{	get { return new Vector2(); }	}
		public static Vector2	Lerp( Vector2 a, Vector2 b, float t )	{	return new Vector2( Mathf.Lerp( a.x, b.x, t ), Mathf.Lerp( a.y, b.y, t ) );	}
	}

	/// <summary>
	/// Unlike Unity's Vector3, which defines == and != with a small tolerance, this stub has no
	/// such operators, so comparisons go through the struct's default Equals, which is exact.
	/// </summary>
	public struct Vector3
	{
		public	float	x, y, z;

		public Vector3( float x, float y, float z )	{	this.x = x;	this.y = y;	this.z = z;	}

		public static Vector3	zero										{	get { return new Vector3(); }	}
		public static Vector3	one											{	get { return new Vector3( 1, 1, 1 ); }	}
		public static Vector3	operator +( Vector3 a, Vector3 b )			{	return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );	}
		public static Vector3	operator -( Vector3 a, Vector3 b )			{	return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );	}
		public static Vector3	operator *( Vector3 a, float d )			{	return new Vector3( a.x * d, a.y * d, a.z * d );	}
		public static Vector3	operator /( Vector3 a, float d )			{	return new Vector3( a.x / d, a.y / d, a.z / d );	}
		public static Vector3	Scale( Vector3 a, Vector3 b )				{	return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );	}
		public static Vector3	Lerp( Vector3 a, Vector3 b, float t )		{	return new Vector3( Mathf.Lerp( a.x, b.x, t ), Mathf.Lerp( a.y, b.y, t ), Mathf.Lerp( a.z, b.z, t ) );	}
		public override string	ToString()									{	return $"({x:0.##}, {y:0.##}, {z:0.##})";	}
	}

	public struct Vector4
	{
		public	float	x, y, z, w;

		public Vector4( float x, float y, float z, float w )	{	this.x = x;	this.y = y;	this.z = z;	this.w = w;	}

		public static Vector4	zero									{	get { return new Vector4(); }	}
		public static Vector4	Lerp( Vector4 a, Vector4 b, float t )	{	return new Vector4( Mathf.Lerp( a.x, b.x, t ), Mathf.Lerp( a.y, b.y, t ), Mathf.Lerp( a.z, b.z, t ), Mathf.Lerp( a.w, b.w, t ) );	}
	}

	public struct Quaternion
	{
		public	float	x, y, z, w;

		public Quaternion( float x, float y, float z, float w )	{	this.x = x;	this.y = y;	this.z = z;	this.w = w;	}
		private Quaternion( Numerics.Quaternion q ) : this( q.X, q.Y, q.Z, q.W )	{	}

		private Numerics.Quaternion	numerics										{	get { return new Numerics.Quaternion( x, y, z, w ); }	}
		public static Quaternion	identity										{	get { return new Quaternion( 0, 0, 0, 1 ); }	}
		public static Quaternion	operator *( Quaternion a, Quaternion b )		{	return new Quaternion( a.numerics * b.numerics );	}
		public static Quaternion	Inverse( Quaternion q )							{	return new Quaternion( Numerics.Quaternion.Inverse( q.numerics ) );	}
		public static Quaternion	Slerp( Quaternion a, Quaternion b, float t )	{	return new Quaternion( Numerics.Quaternion.Slerp( a.numerics, b.numerics, Mathf.Clamp01( t ) ) );	}
		public override string		ToString()										{	return $"({x:0.###}, {y:0.###}, {z:0.###}, {w:0.###})";	}

		public static Vector3		operator *( Quaternion q, Vector3 v )
		{
			Numerics.Vector3	turned	= Numerics.Vector3.Transform( new Numerics.Vector3( v.x, v.y, v.z ), q.numerics );
			return new Vector3( turned.X, turned.Y, turned.Z );
		}

		/// <summary>
		/// Turns the z axis to forward with y kept up; a zero direction gives identity.
		/// </summary>
		public static Quaternion	LookRotation( Vector3 forward )
		{
			// Unity also returns identity for a zero direction but logs a message first; this stub
			// returns without one.
			if( forward.x == 0 && forward.y == 0 && forward.z == 0 )
			{
				return identity;
			}

			Numerics.Vector3	ahead	= Numerics.Vector3.Normalize( new Numerics.Vector3( forward.x, forward.y, forward.z ) );
			Numerics.Vector3	right	= Numerics.Vector3.Normalize( Numerics.Vector3.Cross( Numerics.Vector3.UnitY, ahead ) );
			Numerics.Vector3	up		= Numerics.Vector3.Cross( ahead, right );
			return new Quaternion( Numerics.Quaternion.CreateFromRotationMatrix( new Numerics.Matrix4x4( right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, ahead.X, ahead.Y, ahead.Z, 0, 0, 0, 0, 1 ) ) );
		}
	}

	public struct Color
	{
		public	float	r, g, b, a;

		public Color( float r, float g, float b, float a = 1 )	{	this.r = r;	this.g = g;	this.b = b;	this.a = a;	}

		public static Color		white								{	get { return new Color( 1, 1, 1 ); }	}
		public static Color		Lerp( Color a, Color b, float t )	{	return new Color( Mathf.Lerp( a.r, b.r, t ), Mathf.Lerp( a.g, b.g, t ), Mathf.Lerp( a.b, b.b, t ), Mathf.Lerp( a.a, b.a, t ) );	}
		public override string	ToString()							{	return $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";	}
	}

	public struct Rect
	{
		public	float	x, y, width, height;

		public Rect( float x, float y, float width, float height )	{	this.x = x;	this.y = y;	this.width = width;	this.height = height;	}

		public bool				Contains( Vector2 point )	{	return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;	}
		/// <summary>
		/// Unity prints each Rect field with two decimals; this stub prints them in the default
		/// number format.
		/// </summary>
		public override string	ToString()					{	return $"(x:{x}, y:{y}, width:{width}, height:{height})";	}
	}
}
