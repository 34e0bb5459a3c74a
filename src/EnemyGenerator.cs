/*
 * Runs a level: it spawns enemies at a repeating interval, counts down the level time, draws the
 * on-screen labels and moves on once enough enemies are hit. Its static counters are shared with
 * the bullet and enemy scripts, which add to score and hitEnemies. Scenes 1 and 2 lead to the next
 * scene, while scene 3 or a timeout saves the score and returns to scene 0. saveScore keeps one
 * best score per player name in playerPrefsX, along with the players list of names that the high
 * score screen reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnemyGenerator : MonoBehaviour
{
	/// <summary>
	/// Whole seconds left, copied from totalTime each frame for the label.
	/// </summary>
	[NonSerialized]
	public static int timer;

	[NonSerialized]
	public static int maxEnemies;

	[NonSerialized]
	public static int hitEnemies;

	[NonSerialized]
	public static int score;

	public Rigidbody enemyRPrefab;

	public Rigidbody enemyLPrefab;

	// Delay between instantiations.
	public float delay;
	public GUISkin theme;
	public float totalTime;
	public int totalEnemies;

	public virtual void Start ()
	{
		// Calls the function repeatedly, according to the delay variable!
		
		InvokeRepeating ("generateEnemies", delay, delay);
		// The limit comes from this instance's inspector value, and the hit count restarts at zero
		// for each level.
		maxEnemies = totalEnemies;
		hitEnemies = 0;


	}

	public virtual void generateEnemies ()
	{
		// Convert screen coordinate values to world coordinates.
		
		// x coordinate of the right edge of the screen, converted to world coordinates.
		
		float xmax = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0)).x;
		
		float xmin = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0)).x;
		
		// y coordinate of the top edge of the screen, converted to world coordinates.
		float ymax = Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height - 70, 0)).y;
		
		
		float ymin = Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height / 2, 0)).y;
		
		// Height is picked between half the screen and 70 pixels below the top.
		float randomY = UnityEngine.Random.Range (ymax, ymin);
		
		
		float[] values = { xmax, xmin };
		// The int Range excludes its upper bound, so the index is 0 or 1 and each spawn sits on
		// the right or the left edge.
		float randomX = values [UnityEngine.Random.Range (0, values.Length)];
	
		if (hitEnemies < maxEnemies) {
		
			// The edge at positive world x gets the left-moving prefab, and the other edge gets
			// the right-moving one.
			if (randomX > 0) {
				Instantiate (enemyLPrefab, new Vector3 (randomX, randomY, 5), Quaternion.identity);
			} else {
				Instantiate (enemyRPrefab, new Vector3 (randomX, randomY, 5), Quaternion.identity);
			}
		
		}


	}

	public virtual void Update ()
	{
		if (hitEnemies >= maxEnemies) {
			if (Application.loadedLevel == 1) {
				Application.LoadLevel (2);
			}
			else if (Application.loadedLevel == 2) {
				Application.LoadLevel (3);
			}
			else if (Application.loadedLevel == 3) {
				saveScore();
				Application.LoadLevel (0);
			}



		}
		// totalTime is set in the inspector and counts down in frame time. Reaching zero saves and
		// returns to the menu even if the hit count falls short.
		totalTime = totalTime - Time.deltaTime;
		timer = (int)totalTime;
		if (totalTime <= 0) {
			saveScore();
			Application.LoadLevel (0);
			hitEnemies = 0;

		}
	}
	
	public virtual void saveScore(){
		
		int existingScore = 0;
		
		String name = MainMenuScript.playerName;
		
		List<String> players = new List<String>();
		
		List<int> scores = new List<int>();
		
		
		playerPrefsX dataHolder = GameObject.FindGameObjectWithTag("score").GetComponent(typeof(playerPrefsX)) as playerPrefsX;
		
		scores.Add(score);
		
		// The last stored value wins. With nothing stored, existingScore stays 0, so any positive
		// score gets saved.
		foreach (int savedScore in playerPrefsX.GetIntArray(name))
			existingScore = savedScore;




		// Only a better score is written, replacing the stored array with the single current
		// score. The name is then added to players unless it is already listed.
		if (score > existingScore){
			
			playerPrefsX.SetIntArray(name,scores.ToArray());
			
			
			bool exists = false;

			
			
			if(PlayerPrefs.HasKey("players")){
				
				
				
				foreach (string playerName in playerPrefsX.GetStringArray("players")){
					
					
					players.Add(playerName);
					if (playerName == name)
						exists = true;
					
				}
				
				
				
				if (!exists)
					players.Add(name);
				
				playerPrefsX.SetStringArray("players",players.ToArray());
				
				
			}else{
				
				players.Add(name);
				playerPrefsX.SetStringArray("players",players.ToArray());
				
				
			}
			
		}
		
	}
	
	public virtual void OnGUI(){


		GUI.skin = theme;
		
		GUI.color = Color.red;
		GUI.Label(new Rect(20, 10 , 200, 50), "Enemies Destroyed: " + hitEnemies + "/" + maxEnemies, "Game");  
		GUI.Label(new Rect(300, 10, 200, 50), "Level " + Application.loadedLevel, "Game"); 
		
		GUI.Label(new Rect(600, 10, 200, 50), "Time: " + timer, "Game");  

		GUI.Label(new Rect(1000, 10, 200, 50), "Score: " + score, "Game");  
		
	}
	
}
