/*
 * Shows the high score table. Start reads every player's stored scores from playerPrefsX, sorts
 * them ascending and pairs each position with a player name. OnGUI then draws the list best first,
 * with a Main Menu button that returns to scene 0.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HighScoresScript : MonoBehaviour
{
	public GUISkin theme;
	public UnityScript.Lang.Array scores;
	public Hashtable allPlayers;

	public HighScoresScript ()
	{
		this.scores = new UnityScript.Lang.Array();
	}

	public virtual void OnGUI ()
	{
		float xpos = Camera.main.WorldToScreenPoint (new Vector3 (0, 0, 0)).x;
		float ypos = Camera.main.WorldToScreenPoint (new Vector3 (0, 0, 0)).y;

		
		GUI.skin = theme;
		
		GUI.Label (new Rect (xpos - 50, ypos - 150, 250, 25), "High Scores", "Title");

		
		float num = 100;
		
		if (scores.length > 0) {

			
			
			// Walking down from the last index shows the highest score first, with each row 30
			// pixels lower. For scores 40 and 90, 90 is drawn at ypos-100 and 40 at ypos-70.
			for (int i = scores.length - 1; i >= 0; i--) {

				
				GUI.Label (new Rect (xpos - 30, ypos - num, 100, 25), allPlayers [i] + " : " + scores [i], "Other");
				
				num = num - 30;
				
			}
			
			
		}

		if (GUI.Button (new Rect (xpos - 55, ypos + 100, 120, 25), "Main Menu")) {
			
			Application.LoadLevel (0);			
		}
		
		
	}

	public virtual void Start ()
	{

		playerPrefsX dataHolder = GameObject.FindGameObjectWithTag("score").GetComponent(typeof(playerPrefsX)) as playerPrefsX;
		
		foreach (string playerName in playerPrefsX.GetStringArray("players")){



			foreach (int score in playerPrefsX.GetIntArray(playerName)){


				scores.Add (score);
			}
			
			
			
		}

		scores.Sort ();

		allPlayers = new Hashtable();
		
		int myCounter = 0;

		foreach (object score in scores) {
			foreach (string playerName in playerPrefsX.GetStringArray("players")){
				
				foreach (int myscore in playerPrefsX.GetIntArray(playerName)){

					
					// A name is taken for the current score only if one of its stored values
					// equals it and it has no earlier slot, so the keys follow the sorted order.
					// For example, A with 40 and B with 90 give A key 0 and B key 1.
					if (score.Equals(myscore) && !allPlayers.ContainsValue(playerName)){

						allPlayers.Add(myCounter, playerName);

						myCounter++;
					}


				}
				
				
				
			}
		}


	}

	public virtual void Update ()
	{
	}
}
