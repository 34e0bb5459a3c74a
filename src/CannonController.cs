/*
 * Slides the cannon sideways at up to 20 units per second from the Horizontal input axis, stepped
 * in FixedUpdate.
 */
using System;
using UnityEngine;

[Serializable]
public class CannonController : MonoBehaviour
{
	public virtual void Start ()
	{
	}

	public virtual void FixedUpdate ()
	{
		transform.Translate (Vector3.right * 20 * Time.deltaTime * Input.GetAxis ("Horizontal"));
	}

	public virtual void Update ()
	{


	}
}
