/*
 * Draws the start menu centred on the screen position of the world origin, with a name field and
 * buttons for a new game, the high scores and quitting.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuScript : MonoBehaviour
{
	
	public GUISkin theme;
	
	public String playerTextField = "";
	[NonSerialized]
	public static String playerName;


	public virtual void OnGUI ()
	{

		float xpos = Camera.main.WorldToScreenPoint (new Vector3 (0, 0, 0)).x;
		float ypos = Camera.main.WorldToScreenPoint (new Vector3 (0, 0, 0)).y;

		
		GUI.skin = theme;
		
		GUI.Label (new Rect (xpos - 145, ypos - 75, 500, 100), "Welcome to World War IV", "Title");
		
		GUI.Label (new Rect (xpos - 150, ypos - 20, 250, 50), "Please enter your name:", "Other");
		
		
		playerTextField = GUI.TextField (new Rect (xpos - 150, ypos, 250, 20), playerTextField);
		
		if (GUI.Button (new Rect (xpos - 80, ypos + 40, 120, 25), "New Game!")) {
			
			// The typed name is kept in a static field so that EnemyGenerator.saveScore can file
			// the score under it later.
			playerName = playerTextField;
			
			Application.LoadLevel (1);			
		}
		
		if (GUI.Button (new Rect (xpos - 80, ypos + 75, 120, 25), "High Scores")) {
			
			// Scene 4 holds the high score table.
			Application.LoadLevel (4);			
		}
		
		if (GUI.Button (new Rect (xpos - 80, ypos + 110, 120, 25), "Quit")) {
			
			Application.Quit();			
		}
		
		
	}

	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
}
