/*
 * Tilts the barrel about its forward axis, at up to 30 degrees per second, from the Vertical input
 * axis.
 */
using System;
using UnityEngine;

[Serializable]
public class CannonBarrelController : MonoBehaviour
{

	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{

		transform.Rotate (Vector3.forward * 30 * Time.deltaTime * Input.GetAxis ("Vertical"));

	}
}
