/*
 * Drives a left-moving enemy whose speed is set per level. It turns to its fire material once it
 * is more than 170 pixels below mid-screen, and a bullet hit makes it fall while adding 2 to the
 * score and one to EnemyGenerator's hit count.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyLController : MonoBehaviour
{

	private int amountToMoveH;
	public Material hitMaterial;

	public Material fireMaterial;

	public virtual void Start ()
	{
		// The int Random.Range excludes its max, so speed is 2 in level 1, 2 or 3 in level 2 and 3
		// or 4 in level 3. In any other scene it stays 0.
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
			Destroy (this.gameObject);
		}

		float amountToMoveHDis = amountToMoveH * Time.deltaTime;
		transform.Translate (Vector3.left * amountToMoveHDis);

		if (transform.position.y < Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height / 2 - 170, 0)).y) {
			renderer.material = fireMaterial;
		} 
	

	}

	public virtual void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "bullet") {
			EnemyGenerator.hitEnemies++;

			EnemyGenerator.score += 2;

			Destroy (collision.gameObject);
			renderer.material = hitMaterial;
			// The body is released to fall under gravity and moved to z 7. It is retagged so that
			// the right-moving enemy's handler treats it as a hit enemy.
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
			Vector3 temp = transform.position;
			temp.z = 7;
			transform.position = temp;
			gameObject.tag = "lenemyhit";
		}

		if (collision.gameObject.tag == "floor") {
			Destroy (gameObject);
		}

		
		if (collision.gameObject.tag == "enemy") {
			renderer.material = fireMaterial;
		}

		if (collision.gameObject.tag == "renemyhit") {
			renderer.material = fireMaterial;
		}

	}


	public virtual void OnBecameInvisible ()
	{
		Destroy (gameObject);
	}
}
