/*
 * Each frame, turns this object toward lookAtTarget by a deltaTime × rotSpeed fraction of the
 * remaining rotation, unless no target is set.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
	private Transform _transform;
	public Transform lookAtTarget;
	public float rotSpeed = 10.0f;

	void Awake()
	{
		_transform = transform;
	}
	
	void Update()
	{
		if(lookAtTarget != null)
		{
			_transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.LookRotation(lookAtTarget.position - _transform.position), Time.deltaTime * rotSpeed);
		}
	}
}
