/*
 * Holds one value of any of several kinds in a serialisable form: each kind has its own field, and
 * current records which one is live. Constructors and conversions from a value go through the
 * private SetValue overloads, which write one field and set the tag. The value and type properties
 * read back through the tag, but conversions to a type read their field directly. Lerp blends two
 * boxed values of a given kind, and CanBeTweened reports whether the live kind blends smoothly
 * rather than snapping.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class PolyTypeObject
{
	#region Happy time enum/type shit
	
	/// <summary>
	/// Tag naming which field holds the live value: None means nothing is set, and Unity means
	/// objValue.
	/// </summary>
	public enum PolyType
	{
		String,
		Enum,
		Integer,
		Float,
		Bool,
		Color,
		Vec2,
		Vec3,
		Vec4,
		Unity,
		None,
		Quaternion
	}

	/// <summary>
	/// Stores an enum as two strings, the type's assembly-qualified name and the member's name, so
	/// it can be serialised without a fixed enum type.
	/// </summary>
	[System.Serializable]
	public class PolyEnum
	{
		public		string		type;
		public		string		value;

		public				PolyEnum()								: this(null, string.Empty)						{	}
		/// <summary>
		/// A null type leaves the name empty, which toEnum reads as no enum.
		/// </summary>
		public				PolyEnum(Type enumType, string enumValue)	{	type = enumType != null ? enumType.AssemblyQualifiedName : string.Empty;	value = enumValue;	}
		
		public Type systemType
		{
			// Type.GetType returns null if the stored name cannot be resolved.
			get												{	return Type.GetType(type);	}
		}
		
		public Enum toEnum
		{
			get
			{
				// An empty type name, as the parameterless constructor leaves, yields null.
				if( string.IsNullOrEmpty(type) )
				{
					return null;
				}
				
				// Copies the boxed values into an Enum array so LINQ can search them; systemType
				// must resolve to an enum type here, since Enum.GetValues requires one.
				Array values = Enum.GetValues(systemType);
				Enum[] all = new Enum[values.Length];
				
				for( int n = 0; n < all.Length; n++ )
				{
					all[n] = (Enum)values.GetValue(n);
				}
				
				// Matches by member name, so value must equal a member's ToString text exactly; no
				// match gives null.
				return all.FirstOrDefault(thisEnum => thisEnum.ToString() == value);
			}
		}	
	}

	#endregion
	

	/// <summary>
	/// One field per kind; only the one named by current is meaningful, and the others keep
	/// whatever they last held.
	/// </summary>
	public		string		strValue;
	public		PolyEnum	enumValue;
	public		int			intValue;
	public		float		floatValue;
	public		bool		boolValue;
	public		Color		colorValue;
	public		Vector2		vec2Value;
	public		Vector3		vec3Value;
	public		Vector4		vec4Value;
	public		Quaternion	quatValue;
	public		Object		objValue;
	public		PolyType	current			=	PolyType.None;

	/// <summary>
	/// Starts untagged with every field at a neutral value; boolValue starts true here.
	/// </summary>
	public					PolyTypeObject()
	{
		strValue		=	string.Empty;
		enumValue		=	new PolyEnum();
		intValue		=	0;
		floatValue		=	0.0f;
		boolValue		=	true;
		colorValue		=	Color.white;
		vec2Value		=	Vector2.zero;
		vec3Value		=	Vector3.zero;
		vec4Value		=	Vector4.zero;
		quatValue		=	Quaternion.identity;
		objValue		=	null;
		current			=	PolyType.None;
	}

	/// <summary>
	/// Does not chain to the parameterless constructor, so the fields other than the one set keep
	/// C# defaults, such as null strValue and enumValue. Only exact matches count: a subclass of
	/// UnityEngine.Object, or any unlisted type, leaves current at None.
	/// </summary>
	public					PolyTypeObject( Type t )
	{
		if( t == typeof(string) )
		{
			SetValue(string.Empty);
		}
		else if( t == typeof(PolyEnum) )
		{
			SetValue( new PolyEnum() );
		}
		else if( t == typeof(int) )
		{
			SetValue(0);
		}
		else if( t == typeof(float) )
		{
			SetValue(0.0f);
		}
		else if( t == typeof(bool) )
		{
			SetValue(false);
		}
		else if( t == typeof(Color) )
		{
			SetValue(Color.white);
		}
		else if( t == typeof(Vector2) )
		{
			SetValue(Vector2.zero);
		}
		else if( t == typeof(Vector3) )
		{
			SetValue(Vector3.zero);
		}
		else if( t == typeof(Vector4) )
		{
			SetValue(Vector4.zero);
		}
		else if( t == typeof(Quaternion) )
		{
			SetValue(Quaternion.identity);
		}
		else if( t == typeof(Object) )
		{
			SetValue((Object)null);
		}
	}

	/// <summary>
	/// Each single-value constructor first runs the parameterless one, then tags the given value.
	/// </summary>
	public					PolyTypeObject( string strVal ) : this()						{	SetValue(strVal);	}
	public					PolyTypeObject( PolyEnum enumVal ) : this()						{	SetValue(enumVal);	}
	public					PolyTypeObject( int intVal ) : this()							{	SetValue(intVal);	}
	public					PolyTypeObject( float floatVal ) : this()						{	SetValue(floatVal);	}
	public					PolyTypeObject( bool boolVal ) : this()							{	SetValue(boolVal);	}
	public					PolyTypeObject( Color colorVal ) : this()						{	SetValue(colorVal);	}
	public					PolyTypeObject( Vector2 vec2Val ) : this()						{	SetValue(vec2Val);	}
	public					PolyTypeObject( Vector3 vec3Val ) : this()						{	SetValue(vec3Val);	}
	public					PolyTypeObject( Vector4 vec4Val ) : this()						{	SetValue(vec4Val);	}
	public					PolyTypeObject( Quaternion quatVal ) : this()					{	SetValue(quatVal);	}
	public					PolyTypeObject( Object objVal ) : this()						{	SetValue(objVal);	}

	/// <summary>
	/// Boxes the field chosen by current, so the result's runtime type follows the tag; the Enum
	/// case yields the matched enum member or null.
	/// </summary>
	public object			value
	{
		get
		{
			switch( current )
			{
			case PolyType.None:
				{
					return null;
				}
			case PolyType.String:
				{
					return strValue;
				}
			case PolyType.Enum:
				{
					return enumValue.toEnum;
				}
			case PolyType.Integer:
				{
					return intValue;
				}
			case PolyType.Float:
				{
					return floatValue;
				}
			case PolyType.Bool:
				{
					return boolValue;
				}
			case PolyType.Color:
				{
					return colorValue;
				}
			case PolyType.Vec2:
				{
					return vec2Value;
				}
			case PolyType.Vec3:
				{
					return vec3Value;
				}
			case PolyType.Vec4:
				{
					return vec4Value;
				}
			case PolyType.Quaternion:
				{
					return quatValue;
				}
			case PolyType.Unity:
				{
					// IsNull uses UnityEngine.Object equality, so a destroyed object reads as null
					// here.
					return IsNull(objValue) ? null : objValue;
				}
			}

			return null;
		}
	}
	
	public System.Type		type
	{
		get
		{
			switch( current )
			{
			case PolyType.None:
				{
					return null;
				}
			case PolyType.String:
				{
					return typeof(string);
				}
			case PolyType.Enum:
				{
					// Returns typeof(PolyEnum), not the wrapped enum type, which
					// enumValue.systemType gives.
					return enumValue.GetType();
				}
			case PolyType.Integer:
				{
					return typeof(int);
				}
			case PolyType.Float:
				{
					return typeof(float);
				}
			case PolyType.Bool:
				{
					return typeof(bool);
				}
			case PolyType.Color:
				{
					return typeof(Color);
				}
			case PolyType.Vec2:
				{
					return typeof(Vector2);
				}
			case PolyType.Vec3:
				{
					return typeof(Vector3);
				}
			case PolyType.Vec4:
				{
					return typeof(Vector4);
				}
			case PolyType.Quaternion:
				{
					return typeof(Quaternion);
				}
			case PolyType.Unity:
				{
					// objValue is typed UnityEngine.Object, so this comparison also treats a
					// destroyed object as null.
					return objValue != null ? objValue.GetType() : null;
				}
			}
			
			return null;
		}
	}

	/// <summary>
	/// Each overload writes one field and retags; fields of other kinds are left untouched.
	/// </summary>
	private void			SetValue( string strVal )			{	strValue = strVal;		current = PolyType.String;		}
	private void			SetValue( PolyEnum enumVal )		{	enumValue = enumVal;	current = PolyType.Enum;		}
	private void			SetValue( int intVal )				{	intValue = intVal;		current = PolyType.Integer;		}
	private void			SetValue( float floatVal )			{	floatValue = floatVal;	current = PolyType.Float;		}
	private void			SetValue( bool boolVal )			{	boolValue = boolVal;	current = PolyType.Bool;		}
	private void			SetValue( Color colorVal )			{	colorValue = colorVal;	current = PolyType.Color;		}
	private void			SetValue( Vector2 vec2Val )			{	vec2Value = vec2Val;	current = PolyType.Vec2;		}
	private void			SetValue( Vector3 vec3Val )			{	vec3Value = vec3Val;	current = PolyType.Vec3;		}
	private void			SetValue( Vector4 vec4Val )			{	vec4Value = vec4Val;	current = PolyType.Vec4;		}
	private void			SetValue( Quaternion quatVal )		{	quatValue = quatVal;	current = PolyType.Quaternion;	}
	private void			SetValue( Object objVal )			{	objValue = objVal;		current = PolyType.Unity;		}

	/// <summary>
	/// Blends a and b by t for the kind the caller passes, not a stored tag; a and b must be boxed
	/// values of exactly that kind, or the unboxing casts below throw.
	/// </summary>
	public static object	Lerp( object a, object b, float t, PolyType type )
	{
		switch( type )
		{
			case PolyType.None:
			{
				return null;
			}
			// Kinds with no in-between value snap: t below 0.5 gives a, so t = 0.5 already gives
			// b. These return before the null check, so a null end is passed through.
			case PolyType.String:
			case PolyType.Unity:
			case PolyType.Bool:
			case PolyType.Enum:
			{
				return t < 0.5f ? a : b;
			}
		}

		// The continuous kinds below need both ends; a null end yields null.
		if( a == null || b == null )
		{
			return null;
		}
		
		switch( type )
		{
			case PolyType.Integer:
			{
				// Blends as float, then rounds: from 0 to 10 at t = 0.26 gives 2.6, returned as 3.
				// Mathf.Lerp clamps t to 0..1.
				return Mathf.RoundToInt( Mathf.Lerp( (int)a, (int)b, t ) );
			}
			case PolyType.Float:
			{
				return Mathf.Lerp( (float)a, (float)b, t );
			}
			case PolyType.Color:
			{
				return Color.Lerp( (Color)a, (Color)b, t );
			}
			case PolyType.Vec2:
			{
				return Vector2.Lerp( (Vector2)a, (Vector2)b, t );
			}
			case PolyType.Vec3:
			{
				return Vector3.Lerp( (Vector3)a, (Vector3)b, t );
			}
			case PolyType.Vec4:
			{
				return Vector4.Lerp( (Vector4)a, (Vector4)b, t );
			}
			case PolyType.Quaternion:
			{
				// Quaternions use spherical interpolation, so the blend turns at a steady rate
				// between the two rotations.
				return Quaternion.Slerp( (Quaternion)a, (Quaternion)b, t );
			}
		}
		
		return null;
	}

	/// <summary>
	/// True for the same kinds that Lerp blends continuously; the snapping kinds and None return
	/// false.
	/// </summary>
	public bool				CanBeTweened()
	{
		switch( current )
		{
			case PolyType.Integer:
			case PolyType.Float:
			case PolyType.Color:
			case PolyType.Vec2:
			case PolyType.Vec3:
			case PolyType.Vec4:
			case PolyType.Quaternion:
			{
				return true;
			}
			default:
			{
				return false;
			}
		}
	}
	
	/// <summary>
	/// The constraint makes == resolve to UnityEngine.Object's operator.
	/// </summary>
	private bool			IsNull<T>(T obj) where T : Object	{	return obj == null;		}

	/// <summary>
	/// Conversions to a type read that field whatever current says, so a Float-tagged object
	/// converted to int gives intValue, 0 after construction. Conversions from a value build a new
	/// tagged object. A null PolyTypeObject makes the to-conversions throw NullReferenceException.
	/// </summary>
	public static implicit operator string( PolyTypeObject st )					{	return st.strValue;	}
	public static implicit operator PolyTypeObject( string arg )				{	return new PolyTypeObject(arg);	}
	public static implicit operator PolyEnum( PolyTypeObject st )				{	return st.enumValue;	}
	public static implicit operator PolyTypeObject( PolyEnum arg )				{	return new PolyTypeObject(arg);	}
	public static implicit operator int( PolyTypeObject st )					{	return st.intValue;	}
	public static implicit operator PolyTypeObject( int arg )					{	return new PolyTypeObject(arg);	}
	public static implicit operator float( PolyTypeObject st )					{	return st.floatValue;	}
	public static implicit operator PolyTypeObject( float arg )					{	return new PolyTypeObject(arg);	}
	public static implicit operator bool( PolyTypeObject st )					{	return st.boolValue;	}
	public static implicit operator PolyTypeObject( bool arg )					{	return new PolyTypeObject(arg);	}
	public static implicit operator Color( PolyTypeObject st )					{	return st.colorValue;	}
	public static implicit operator PolyTypeObject( Color arg )					{	return new PolyTypeObject(arg);	}
	public static implicit operator Vector2( PolyTypeObject st )				{	return st.vec2Value;	}
	public static implicit operator PolyTypeObject( Vector2 arg )				{	return new PolyTypeObject(arg);	}
	public static implicit operator Vector3( PolyTypeObject st )				{	return st.vec3Value;	}
	public static implicit operator PolyTypeObject( Vector3 arg )				{	return new PolyTypeObject(arg);	}
	public static implicit operator Vector4( PolyTypeObject st )				{	return st.vec4Value;	}
	public static implicit operator PolyTypeObject( Vector4 arg )				{	return new PolyTypeObject(arg);	}
	public static implicit operator Quaternion( PolyTypeObject st )				{	return st.quatValue;	}
	public static implicit operator PolyTypeObject( Quaternion arg )			{	return new PolyTypeObject(arg);	}
	public static implicit operator Object( PolyTypeObject st )					{	return st.objValue;		}
	public static implicit operator PolyTypeObject( Object arg )				{	return new PolyTypeObject(arg);	}
}
