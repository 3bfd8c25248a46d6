/*
 * Applies the given world-space vector to the Rigidbody as one impulse.
 */
using UnityEngine;

public class PunchMe : MonoBehaviour {
	public void RightInTheFace (Vector3 worldStrength)                
	{	
		rigidbody.AddForce (worldStrength, ForceMode.Impulse);                
	}

}
