using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays through the example's scenes and the stand-in's loop, with the example's input.
public class GameTests
{
	static void Play (string name)
	{
		Host.Start ();
		Host.Do ("type " + name);
		Host.Do ("click New Game!");
		Host.Do ("wait 0");
	}

	/// <summary>
	/// First throws when no object in the scene has a T, and otherwise returns the one from the
	/// earliest object in scene order.
	/// </summary>
	static T Find<T> () where T : Component => Application.objects.Select (g => g.GetComponent<T> ()).First (c => c != null);

	static GameObject[] Tagged (string tag) => Application.objects.Where (g => g.tag == tag).ToArray ();

	/// <summary>
	/// Instantiate returns the clone's component of the prefab's type, hence the cast back to
	/// Rigidbody; every spawn sits at z 5, and the clone joins the running scene.
	/// </summary>
	static GameObject Spawn (Rigidbody prefab, float x, float y) =>
		((Rigidbody)UnityEngine.Object.Instantiate (prefab, new Vector3 (x, y, 5), Quaternion.identity)).gameObject;

	[Fact]
	public void SavedScoreIsTheBestAndTheNameIsListedOnce ()
	{
		Play ("Sam");
		var generator = Find<EnemyGenerator> ();
		EnemyGenerator.score = 10;
		generator.saveScore ();
		// A player's saved record is a one-element array holding the best score so far.
		Assert.Equal (new [] { 10 }, playerPrefsX.GetIntArray ("Sam"));
		Assert.Contains ("Sam", playerPrefsX.GetStringArray ("players"));
		EnemyGenerator.score = 5;
		generator.saveScore ();
		Assert.Equal (new [] { 10 }, playerPrefsX.GetIntArray ("Sam"));
		EnemyGenerator.score = 12;
		generator.saveScore ();
		Assert.Equal (new [] { 12 }, playerPrefsX.GetIntArray ("Sam"));
		// The two-argument Single passes only when exactly one entry equals "Sam", so saving again
		// never adds the name twice.
		Assert.Single (playerPrefsX.GetStringArray ("players"), "Sam");
	}

	[Fact]
	public void MenuStartsTheGameShowsHighScoresAndQuits ()
	{
		Play ("Ann");
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal ("Ann", MainMenuScript.playerName);
		Host.Start ();
		Host.Do ("click High Scores");
		Assert.Equal (4, Application.loadedLevel);
		Host.Start ();
		Host.Do ("click Quit");
		Assert.True (Application.quitting);
	}

	[Fact]
	public void AxesSlideTheCannonWithItsBarrelAndTiltTheBarrel ()
	{
		Play ("Cal");
		var cannon = Find<CannonController> ().transform;
		var barrel = Find<CannonBarrelController> ().transform;
		Host.Do ("axis Horizontal 1 0.5");
		Assert.Equal (10, cannon.position.x, 2);
		Assert.Equal (10, barrel.position.x, 2);
		Host.Do ("axis Vertical 1 1");
		// The up vector turned by 30 degrees about z is (-sin 30°, cos 30°) = (-0.5, 0.87), so the
		// barrel leans left.
		Assert.Equal (-0.5, (barrel.rotation * Vector3.up).x, 2);
	}

	[Fact]
	public void ReleasingSpaceFiresOneBulletAlongTheBarrelFasterForALongerHold ()
	{
		Play ("Dee");
		var barrel = Find<CannonShootingController> ().transform;
		Host.Do ("axis Vertical 1 1");
		Host.Do ("key space 1");
		var bullet = Tagged ("bullet").Single ();
		Assert.Equal (barrel.position, bullet.transform.position);
		// With the barrel at 30 degrees, (-15, 26) is a speed of about 30 along it: 30 × 0.5 = 15
		// and 30 × 0.87 ≈ 26.
		Assert.Equal (-15, bullet.rigidbody.velocity.x, 1);
		Assert.Equal (26, bullet.rigidbody.velocity.y, 0);
		Host.Do ("wait 0");
		Host.Do ("key space 0.2");
		// A shorter hold gives -11 along x, a speed of about 22 along the same barrel.
		Assert.Equal (-11, Tagged ("bullet").Last ().rigidbody.velocity.x, 1);
	}

	[Fact]
	public void EnemiesEnterFromTheEdgesInTheUpperHalf ()
	{
		Play ("Eve");
		Host.Do ("wait 2.1");
		var enemy = Tagged ("enemy").Single ().transform;
		bool movesLeft = enemy.gameObject.GetComponent<EnemyLController> () != null;
		float x = enemy.position.x;
		// If the camera sits at x 0 with the stub's default size of 10, half the view is 10 × 1280
		// / 720 ≈ 17.8 units wide, so enemies start at the edge.
		Assert.True (movesLeft ? x > 17 : x < -17);
		Assert.InRange (enemy.position.y, 0, 8.1f);
		Host.Do ("wait 5");
		Assert.True (movesLeft ? enemy.position.x < x : enemy.position.x > x);
		Assert.InRange (Tagged ("senemy").Single ().transform.position.x, 17, 17.8f);
	}

	[Fact]
	public void BulletThatHitsAnEnemyScoresAndTheEnemyFallsToTheFloor ()
	{
		Play ("Flo");
		var enemy = Spawn (Find<EnemyGenerator> ().enemyLPrefab, 0.5f, 0);
		int score = EnemyGenerator.score;
		Host.Do ("key space 0.1");
		Host.Do ("wait 0.4");
		// A plain enemy is worth 2 points.
		Assert.Equal (score + 2, EnemyGenerator.score);
		Assert.Equal (1, EnemyGenerator.hitEnemies);
		Assert.Empty (Tagged ("bullet"));
		Assert.Equal ("EnemyLHitMaterial", enemy.renderer.material.name);
		Assert.False (enemy.rigidbody.isKinematic);
		Host.Do ("wait 1.2");
		// The hit enemy is still in the scene 1.6 seconds after the shot and gone a tenth of a
		// second later.
		Assert.Contains (enemy, Application.objects);
		Host.Do ("wait 0.1");
		Assert.True (enemy.transform.position.y > -10);
		Assert.DoesNotContain (enemy, Application.objects);
	}

	[Fact]
	public void BulletThatHitsASpecialEnemyBlastsWhatIsInReach ()
	{
		Play ("Gus");
		var generator = Find<EnemyGenerator> ();
		var special = Spawn (Find<SEnemyGenerator> ().enemyPrefab, 0.5f, 0);
		var near = Spawn (generator.enemyLPrefab, 3, 0);
		var far = Spawn (generator.enemyLPrefab, 9, 0);
		int score = EnemyGenerator.score;
		Host.Do ("key space 0.1");
		Host.Do ("wait 0.4");
		// 5 for the special enemy plus 2 for the plain one at x 3; the one at x 9 is out of reach.
		Assert.Equal (score + 7, EnemyGenerator.score);
		Assert.Equal (2, EnemyGenerator.hitEnemies);
		Assert.Empty (Tagged ("bullet"));
		Assert.Equal ("senemyhit", special.tag);
		Assert.True (near.rigidbody.velocity.y > 0 && special.rigidbody.velocity.y > 0);
		Assert.Equal ("EnemyLHitMaterial", near.renderer.material.name);
		Assert.Equal ("EnemyLMaterial", far.renderer.material.name);
		var touched = Spawn (generator.enemyLPrefab, -10, 5);
		Spawn (Find<SEnemyGenerator> ().enemyPrefab, -10.5f, 5);
		Host.Do ("wait 0");
		Assert.DoesNotContain (touched, Application.objects);
		// Two blasts at once score a plain enemy that both reach only once.
		var bullet = Find<CannonShootingController> ().bullet;
		Spawn (generator.enemyLPrefab, -9, -3);
		foreach (float x in new [] { -12f, -6f }) {
			Spawn (Find<SEnemyGenerator> ().enemyPrefab, x, -3);
			Spawn (bullet, x, -3);
		}
		score = EnemyGenerator.score;
		Host.Do ("wait 0");
		// Special enemies are worth 5 each and the plain one between them 2, so 5 + 5 + 2 = 12;
		// counting it twice would give 14.
		Assert.Equal (score + 12, EnemyGenerator.score);
	}

	[Fact]
	public void ReachingTheGoalMovesUpALevelAndAfterLevelThreeSavesTheScore ()
	{
		Play ("Hal");
		for (int level = 1; level <= 3; level++) {
			Assert.Equal (level, Application.loadedLevel);
			// The goal grows by 5 per level: 5, 10, 15.
			Assert.Equal (5 * level, EnemyGenerator.maxEnemies);
			EnemyGenerator.score = 9;
			// Meeting the goal is enough to leave the level within the next 0.04 seconds.
			EnemyGenerator.hitEnemies = EnemyGenerator.maxEnemies;
			Host.Do ("wait 0.04");
		}
		// After level 3 the game returns to the menu and the score is saved.
		Assert.Equal (0, Application.loadedLevel);
		Assert.Equal (new [] { 9 }, playerPrefsX.GetIntArray ("Hal"));
	}

	[Fact]
	public void HudShowsHitsLevelTimeAndScore ()
	{
		Play ("Ida");
		Host.Do ("wait 1");
		Assert.Contains ("Enemies Destroyed: 0/5", GUI.drawn);
		Assert.Contains ("Level 1", GUI.drawn);
		Assert.Contains ("Time: 58", GUI.drawn);
		Assert.Contains ("Score: " + EnemyGenerator.score, GUI.drawn);
	}

	[Fact]
	public void HighScoresListSavedNamesHighestFirst ()
	{
		// The players list lives in the PlayerPrefs file, which outlasts each test, so it is
		// cleared first.
		playerPrefsX.SetStringArray ("players", new string[0]);
		foreach (var (name, score) in new [] { ("Lo", 3), ("Hi", 8) }) {
			Play (name);
			EnemyGenerator.score = score;
			Find<EnemyGenerator> ().saveScore ();
		}
		Host.Start ();
		Host.Do ("click High Scores");
		Host.Do ("wait 0");
		// Only lines with " : " are score rows; they must come highest first.
		Assert.Equal (new [] { "Hi : 8", "Lo : 3" }, GUI.drawn.Where (t => t.Contains (" : ")));
		Host.Do ("click Main Menu");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void SpawningStopsAtTheGoal ()
	{
		Play ("Jo");
		// One short of the goal, each generator still spawns; at the goal neither adds another.
		EnemyGenerator.hitEnemies = EnemyGenerator.maxEnemies - 1;
		Find<EnemyGenerator> ().generateEnemies ();
		Find<SEnemyGenerator> ().generateEnemies ();
		Assert.Single (Tagged ("enemy"));
		Assert.Single (Tagged ("senemy"));
		EnemyGenerator.hitEnemies = EnemyGenerator.maxEnemies;
		Find<EnemyGenerator> ().generateEnemies ();
		Find<SEnemyGenerator> ().generateEnemies ();
		Assert.Single (Tagged ("enemy"));
		Assert.Single (Tagged ("senemy"));
	}

	[Fact]
	public void RunningOutOfTimeSavesTheScoreAndLoadsTheMenu ()
	{
		Play ("Kim");
		EnemyGenerator.hitEnemies = EnemyGenerator.maxEnemies;
		// The first wait moves to level 2; the run then times out there, resets the hit count and
		// saves the score.
		Host.Do ("wait 0.04");
		EnemyGenerator.score = 4;
		Find<EnemyGenerator> ().totalTime = 0.01f;
		Host.Do ("wait 0");
		Assert.Equal (0, Application.loadedLevel);
		Assert.Equal (0, EnemyGenerator.hitEnemies);
		Assert.Equal (new [] { 4 }, playerPrefsX.GetIntArray ("Kim"));
	}
}
