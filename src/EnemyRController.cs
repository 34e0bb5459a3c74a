/*
 * Mirrors the left-moving enemy but moves right, with the same per-level speeds and fire-material
 * rule. A bullet hit drops it to z 10 and tags it renemyhit.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyRController : MonoBehaviour
{
	
	private int amountToMoveH;
	public Material hitMaterial;
	
	public Material fireMaterial;
	
	public virtual void Start ()


	{
		// Speed is 2 in level 1, 2 or 3 in level 2 and 3 or 4 in level 3, because the int Range
		// excludes its max. Elsewhere it stays 0.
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
		transform.Translate (Vector3.right * amountToMoveHDis);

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
			// Clearing the kinematic flag and turning on gravity lets it fall until the floor
			// contact or the y -10 check destroys it.
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
			Vector3 temp = transform.position;
			temp.z = 10;
			transform.position = temp;
			gameObject.tag = "renemyhit";
		}
		
		if (collision.gameObject.tag == "floor") {
			Destroy (gameObject);
		}
		
		
		if (collision.gameObject.tag == "enemy") {
			renderer.material = fireMaterial;
		}

		// Touching a left enemy that was already hit also switches this one to its fire material.
		if (collision.gameObject.tag == "lenemyhit") {
			renderer.material = fireMaterial;
		}


	}
	
	
	public virtual void OnBecameInvisible ()
	{
		Destroy (gameObject);
	}
}
