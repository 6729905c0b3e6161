/*
 * Each frame moves the camera over its target's x and z, keeping its own height.
 */
using UnityEngine;

public class Camera2d : MonoBehaviour {
	public Transform target;

	void Update()
	{
		if(target)
		{
			transform.position = new Vector3(target.position.x,transform.position.y,target.position.z);
		}
	}
}
