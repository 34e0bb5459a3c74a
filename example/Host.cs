// Stands in for the Unity player: lays out the scenes that the scripts load by index, with blank
// placeholders for art, and runs them from scene 0, driven by typed input, one command a line:
// type TEXT | click LABEL | key space SECONDS | axis Horizontal|Vertical VALUE SECONDS | wait SECONDS | show
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// One skin instance serves as the theme for the main menu, for every level's enemy generator
	/// and for the high scores.
	/// </summary>
	static GUISkin skin = new GUISkin ();

	public static void Main ()
	{
		Start ();
		string line;
		// The loop stops at end of input, where ReadLine returns null, or once a script sets
		// Application.quitting.
		while (!Application.quitting && (line = Console.ReadLine ()) != null)
			Do (line);
		// Saving after the loop keeps whatever the scripts stored in PlayerPrefs, such as scores,
		// for the next run.
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Kinematic bodies get no gravity. Only the bullet is built non-kinematic, so it is the one
	/// body that falls.
	/// </summary>
	static Rigidbody Prefab (string name, string tag, bool kinematic, string material)
	{
		var prefab = new GameObject (name, false) { tag = tag };
		var body = prefab.AddComponent<Rigidbody> ();
		body.isKinematic = kinematic;
		body.useGravity = !kinematic;
		prefab.AddComponent<Collider> ();
		prefab.AddComponent<Renderer> ().material = new Material (material);
		return body;
	}

	// Every scene has a camera; levels and the high scores have the "score" object too.
	static T Scene<T> (string name, bool score) where T : MonoBehaviour, new ()
	{
		new GameObject ("Main Camera") { tag = "MainCamera" }.AddComponent<Camera> ().transform.position = new Vector3 (0, 0, -10);
		if (score)
			new GameObject ("Score") { tag = "score" }.AddComponent<playerPrefsX> ();
		return new GameObject (name).AddComponent<T> ();
	}

	// Builds the prefabs and the five scenes, and loads and draws scene 0.
	public static void Start ()
	{
		var bullet = Prefab ("Bullet", "bullet", false, "BulletMaterial");
		bullet.gameObject.AddComponent<BulletController> ().materials = new [] {
			new Material ("EnemyLHitMaterial"), new Material ("EnemyRHitMaterial"), new Material ("SEnemyHitMaterial") };
		var enemyL = Prefab ("EnemyL", "enemy", true, "EnemyLMaterial");
		var left = enemyL.gameObject.AddComponent<EnemyLController> ();
		left.hitMaterial = new Material ("EnemyLHitMaterial");
		left.fireMaterial = new Material ("FireMaterial");
		var enemyR = Prefab ("EnemyR", "enemy", true, "EnemyRMaterial");
		var right = enemyR.gameObject.AddComponent<EnemyRController> ();
		right.hitMaterial = new Material ("EnemyRHitMaterial");
		// Both enemy kinds share a single fire material instance.
		right.fireMaterial = left.fireMaterial;
		var senemy = Prefab ("SEnemy", "senemy", true, "SEnemyMaterial");
		senemy.gameObject.AddComponent<SEnemyController> ();

		// Difficulty grows with the level number n. For example, level 2 gets totalTime 50 + 10·2
		// = 70 and totalEnemies 5·2 = 10.
		Action<int> level = n => {
			var generator = Scene<EnemyGenerator> ("Enemy Generator", true);
			generator.enemyLPrefab = enemyL;
			generator.enemyRPrefab = enemyR;
			generator.delay = 2;
			generator.theme = skin;
			generator.totalTime = 50 + 10 * n;
			generator.totalEnemies = 5 * n;
			var special = new GameObject ("Special Enemy Generator").AddComponent<SEnemyGenerator> ();
			special.enemyPrefab = senemy;
			special.delay = 7;
			var cannon = new GameObject ("Cannon");
			cannon.AddComponent<CannonController> ();
			cannon.transform.position = new Vector3 (0, -8, 5);
			var barrel = new GameObject ("Barrel");
			barrel.AddComponent<CannonBarrelController> ();
			barrel.AddComponent<CannonShootingController> ().bullet = bullet;
			barrel.transform.position = new Vector3 (0, -7, 5);
			barrel.transform.SetParent (cannon.transform);
			// Below the play area, and more than a blast's reach from anything hit above it.
			var floor = new GameObject ("Floor") { tag = "floor" };
			floor.AddComponent<Collider> ().size = new Vector3 (100, 1, 20);
			floor.transform.position = new Vector3 (0, -9.5f, 5);
		};
		// LoadLevel uses these indices: 0 is the main menu, 1 to 3 are levels 1 to 3, and 4 is the
		// high scores.
		Application.scenes = new Action[] {
			() => Scene<MainMenuScript> ("Main Menu", false).theme = skin,
			() => level (1), () => level (2), () => level (3),
			() => Scene<HighScoresScript> ("High Scores", true).theme = skin
		};
		Application.quitting = false;
		Application.objects.Clear ();
		Application.LoadLevel (0);
		Application.Frame ();
		Application.Frame ();
	}

	static void Run (float seconds)
	{
		// The frame count is the duration divided by the frame step, rounded, with at least one
		// frame. If the step were 0.02 s, "wait 1.5" would run 75 frames, and "wait 0" still runs
		// one. The loop also stops early once quitting is set.
		for (int i = Math.Max (1, (int)Math.Round (seconds / Time.deltaTime)); i > 0 && !Application.quitting; i--)
			Application.Frame ();
	}

	/// <summary>
	/// Parsing with the invariant culture means "0.5" reads the same under any locale.
	/// </summary>
	static float Number (string text) => float.Parse (text, CultureInfo.InvariantCulture);

	/// <summary>
	/// The first word picks the command, and any unknown command is ignored. A missing argument or
	/// an unparsable number throws.
	/// </summary>
	public static void Do (string line)
	{
		line = line.Trim ();
		var words = line.Split (' ');
		// The text after the command keeps its inner spaces, so a label such as "High Scores"
		// reaches click whole.
		var rest = line.Substring (words [0].Length).Trim ();
		switch (words [0]) {
		case "type":
			GUI.typed = rest;
			Run (0);
			break;
		case "click":
			GUI.clicked = rest;
			Run (0);
			break;
		case "key":
			// The key stays held for the given seconds. It is then marked released for one more
			// frame.
			Input.held.Add (words [1]);
			Run (Number (words [2]));
			Input.held.Remove (words [1]);
			Input.released.Add (words [1]);
			Run (0);
			break;
		case "axis":
			// The axis keeps its value only for the given seconds and is then reset to 0.
			Input.axes [words [1]] = Number (words [2]);
			Run (Number (words [3]));
			Input.axes [words [1]] = 0;
			break;
		case "wait":
			Run (Number (words [1]));
			break;
		case "show":
			// Prints the drawn GUI items joined by " | ", then one line per object giving its tag,
			// name and position.
			Console.WriteLine (string.Join (" | ", GUI.drawn));
			foreach (var g in Application.objects)
				Console.WriteLine ($"  {g.tag} {g.name} {g.transform.position}");
			break;
		}
	}
}
