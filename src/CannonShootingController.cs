/*
 * Charges a shot while space is held and fires a clone of the bullet prefab along the muzzle's
 * local up when space is released.
 */
using System;
using UnityEngine;

[Serializable]
public class CannonShootingController : MonoBehaviour
{
	public Rigidbody bullet;
	private float amountOfForce;

	public virtual void Start ()
	{
		amountOfForce = 2.0f;

	}

	// Update is called once per frame
	public virtual void Update ()
	{

		if (Input.GetKey ("space")) {
			// The charge grows by one per second held, so a one-second hold fires with (2 + 1) *
			// 500 = 1500. Any frame with space neither held nor just released resets the charge to
			// 2.
			amountOfForce = amountOfForce + Time.deltaTime;
		} else if (Input.GetKeyUp ("space")) {
			Rigidbody bulletclone = (Rigidbody)Instantiate (bullet, transform.position, transform.rotation);
			bulletclone.AddRelativeForce (Vector3.up * amountOfForce * 500);


		} else {
			amountOfForce = 2.0f;

		}




	}
}
