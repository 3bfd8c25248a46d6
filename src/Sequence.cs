using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A named list of steps that Play runs one after another. Each step drives one member of a
/// component with a PolyTypeObject value.
/// </summary>
[System.Serializable]
public class Sequence
{
	[System.Serializable]
	public class Step
	{
		public	Object			target;		//	component whose member is driven
		public	string			member;		//	name of a field, property or method of target
		public	PolyTypeObject	value;		//	value to blend to, set, or pass to the method
		public	float			duration;	//	seconds
	}

	public	string	name;
	public	Step[]	steps;

	/// <summary>
	/// A field or property is blended each frame to the value where the value can be tweened, and
	/// set to it otherwise; a method is called with the value. Each step lasts its duration.
	/// </summary>
	public IEnumerator Play()
	{
		foreach( Step step in steps )
		{
			FieldInfo		field		= step.target.GetType().GetField( step.member );
			PropertyInfo	property	= step.target.GetType().GetProperty( step.member );

			if( field == null && property == null )
			{
				step.target.GetType().GetMethod( step.member ).Invoke( step.target, new object[] { step.value.value } );
			}
			else if( step.value.CanBeTweened() )
			{
				object	start	= field != null ? field.GetValue( step.target ) : property.GetValue( step.target );

				for( float time = 0; time < step.duration; time += Time.deltaTime )
				{
					Set( step, field, property, PolyTypeObject.Lerp( start, step.value.value, time / step.duration, step.value.current ) );
					yield return null;
				}
				Set( step, field, property, step.value.value );
				continue;
			}
			else
			{
				Set( step, field, property, step.value.value );
			}

			yield return new WaitForSeconds( step.duration );
		}
	}

	private static void Set( Step step, FieldInfo field, PropertyInfo property, object value )
	{
		if( field != null )
		{
			field.SetValue( step.target, value );
		}
		else
		{
			property.SetValue( step.target, value );
		}
	}
}
