using UnityEngine;

#region SequencePlayer

//
//	Plays the first sequence in the list, or one picked by name.
//
[AddComponentMenu("Sequence Player")]
public class SequencePlayer : MonoBehaviour
{
	public	Sequence[]	sequenceArray;		//	List of sequences to sequence through
	public	bool		playAtStart	= true;	//	Start the first sequence in the list automatically?

	void Start()
	{
		if( playAtStart )
		{
			Play();
		}
	}

	public void Play()
	{
		// Does nothing when the list is missing or empty.
		if( sequenceArray != null && sequenceArray.Length > 0 )
		{
			Play( sequenceArray[0] );
		}
	}

	public void Play( string seqName )
	{
		Play( GetSequenceByName( seqName ) );
	}

	public void Play( Sequence sequence )
	{
		if( sequence != null )
		{
			StartCoroutine( sequence.Play() );
		}
	}

	/// <summary>
	/// Returns the first sequence with that name, or null, which Play then ignores. It throws if
	/// sequenceArray is null.
	/// </summary>
	private Sequence GetSequenceByName( string seqName )
	{
		foreach( Sequence sequence in sequenceArray )
		{
			if( sequence.name == seqName )
			{
				return sequence;
			}
		}

		return null;
	}
}

#endregion
