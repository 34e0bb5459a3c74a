/*
 * Handles a fired shell: it removes itself once it falls below y -10 or leaves every camera's
 * view. When it strikes an object tagged senemy, it sets off a blast that knocks back, scores and
 * restyles the enemies nearby. Score and hit counts go into the static fields of EnemyGenerator,
 * which ends the level once hits reach its limit.
 */
using System;
using UnityEngine;

[Serializable]
public class BulletController : MonoBehaviour
{
	public Material[] materials;

	public virtual void Start ()
	{
	}


	public virtual void Update ()
	{
		if (transform.position.y < -10) 
			Destroy (this.gameObject);
	}

	public virtual void OnCollisionEnter (Collision collision)
	{
		
		float blastSize = 5.5f;

		if (collision.gameObject.tag == "senemy") {
			// The int cast truncates the 5.5 size to a radius of 5.
			int blastRadius = (int)blastSize;
			Collider[] hitColliders = Physics.OverlapSphere (rigidbody.position, blastRadius);
			// The shell's own collider is switched off before the loop, so it raises no more
			// contacts while the blast is handled.
			collider.enabled = false;
			for (int i = 0; i < hitColliders.Length; i++) {
				if (hitColliders[i].rigidbody.gameObject.tag == "enemy" || hitColliders[i].rigidbody.gameObject.tag == "senemy") {
				
					// A kinematic body ignores forces, so it is released before the push.
					hitColliders [i].rigidbody.isKinematic = false;
					hitColliders [i].rigidbody.AddRelativeForce (Vector3.up * 30, ForceMode.Impulse);
					// Plain enemies score 2. The material name then sets their depth and look:
					// left ones go to z 7 with materials[0], right ones to z 10 with materials[1].
					if (hitColliders[i].rigidbody.gameObject.tag == "enemy") {
						EnemyGenerator.score += 2;
						hitColliders [i].rigidbody.useGravity = true;
						// Retagging stops a later blast from scoring the same enemy again.
						hitColliders [i].gameObject.tag = "enemyhit";
						print (hitColliders [i].renderer.material.name);
						if (hitColliders [i].renderer.material.name.Contains ("EnemyLMaterial")) {
							print ("Left Enemy");
							
						    Vector3 temp = hitColliders[i].transform.position;
							temp.z = 7;
							hitColliders[i].transform.position = temp;
							hitColliders[i].renderer.material= materials[0];
							EnemyGenerator.hitEnemies++;

						} else if (hitColliders [i].renderer.material.ToString ().Contains ("EnemyRMaterial")) {
							print ("Right Enemy");
							
						    Vector3 temp = hitColliders[i].transform.position;
							temp.z = 10;
							hitColliders[i].transform.position = temp;
							hitColliders[i].renderer.material = materials[1];
							EnemyGenerator.hitEnemies++;

						}
			
					} else if (hitColliders [i].rigidbody.gameObject.tag == "senemy") {
						// Special enemies score 5 and go to z 10 with materials[2], so materials
						// needs at least three entries.
						EnemyGenerator.score += 5;
						hitColliders [i].rigidbody.useGravity = true;
					    Vector3 temp = hitColliders[i].transform.position;
						temp.z = 10;
						hitColliders[i].transform.position = temp;
						hitColliders[i].renderer.material = materials[2];
						EnemyGenerator.hitEnemies++;

						hitColliders[i].gameObject.tag = "senemyhit";
				}

			}
		}
		}
	}

	
	public virtual void OnBecameInvisible()
	{
		Destroy (gameObject);
	}
}
