/*
 * Moves a special enemy to the left at a per-level speed and removes it once it drops below y -10,
 * goes off camera or touches the floor.
 */
using System;
using UnityEngine;

[Serializable]
public class SEnemyController : MonoBehaviour
{

	private int amountToMoveH;

	public virtual void Start ()
	{
		// Uses the same speeds as the other enemies: 2, then 2 or 3, then 3 or 4, and 0 outside
		// levels 1 to 3.
		if (Application.loadedLevel == 1) {
			//Can plot other horizontal movement values here
			amountToMoveH = UnityEngine.Random.Range (2, 3);
		} else if (Application.loadedLevel == 2) {
			amountToMoveH = UnityEngine.Random.Range (2, 4);
		} else if (Application.loadedLevel == 3) {
			amountToMoveH = UnityEngine.Random.Range (3, 5);
		}

	}

	public virtual void Update ()
	{
		
		if (transform.position.y < -10) {
			Destroy(this.gameObject);
		}

		float amountToMoveHDis = amountToMoveH * Time.deltaTime;
		transform.Translate (Vector3.left * amountToMoveHDis);
		
	}

	public virtual void OnCollisionEnter (Collision collision)
	{
		// A bullet touching it is destroyed here, while the bullet's own contact handler sets off
		// the blast for that same hit.
		if (collision.gameObject.tag == "bullet") {
			Destroy(collision.gameObject);
		}

		// Plain enemies it runs into are destroyed outright, without scoring.
		if (collision.gameObject.tag == "enemy") {
			Destroy(collision.gameObject);
		}


		if (collision.gameObject.tag == "floor") {
			Destroy(gameObject);
		}



	}

	public virtual void OnBecameInvisible ()
	{
		Destroy(gameObject);
	}
}
