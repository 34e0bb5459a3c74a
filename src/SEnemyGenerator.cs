using System;
using UnityEngine;

[Serializable]
public class SEnemyGenerator : MonoBehaviour
{
	public Rigidbody enemyPrefab; // Gameobject to be instantiated.
	public float delay; // Delay between instantiations.

	public virtual void Start ()
	{
		// Calls the function repeatedly, according to the delay variable!
		
		InvokeRepeating ("generateEnemies", delay, delay);
		
	}
	
	/// <summary>
	/// Spawns one special enemy at the right edge, at a random height in the upper half.
	/// </summary>
	public virtual void generateEnemies ()
	{
		// Convert screen coordinate values to world coordinates.
		
		// x coordinate of the right edge of the screen, converted to world coordinates.
		
		float xmax = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0)).x;

		//Adjusting to force values within visible screen space.
		float ymax = Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height - 70, 0)).y;

		// Height range runs from mid-screen to 70 pixels below the top.
		float ymin = Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height / 2, 0)).y;
		
		float randomY = UnityEngine.Random.Range (ymax, ymin);
		

	
		// Shares the level goal with EnemyGenerator, so spawning stops when the goal is reached.
		if (EnemyGenerator.hitEnemies < EnemyGenerator.maxEnemies) {
			
			Instantiate (enemyPrefab, new Vector3 (xmax, randomY, 5), Quaternion.identity);
			
		}
		
		
	}

	public virtual void Update ()
	{
	}
}
