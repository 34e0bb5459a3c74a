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

	static T Find<T> () where T : Component => Application.objects.Select (g => g.GetComponent<T> ()).First (c => c != null);

	static GameObject[] Tagged (string tag) => Application.objects.Where (g => g.tag == tag).ToArray ();

	static GameObject Spawn (Rigidbody prefab, float x, float y) =>
		((Rigidbody)UnityEngine.Object.Instantiate (prefab, new Vector3 (x, y, 5), Quaternion.identity)).gameObject;

	[Fact]
	public void SavedScoreIsTheBestAndTheNameIsListedOnce ()
	{
		Play ("Sam");
		var generator = Find<EnemyGenerator> ();
		EnemyGenerator.score = 10;
		generator.saveScore ();
		Assert.Equal (new [] { 10 }, playerPrefsX.GetIntArray ("Sam"));
		Assert.Contains ("Sam", playerPrefsX.GetStringArray ("players"));
		EnemyGenerator.score = 5;
		generator.saveScore ();
		Assert.Equal (new [] { 10 }, playerPrefsX.GetIntArray ("Sam"));
		EnemyGenerator.score = 12;
		generator.saveScore ();
		Assert.Equal (new [] { 12 }, playerPrefsX.GetIntArray ("Sam"));
		Assert.Single (playerPrefsX.GetStringArray ("players"), "Sam");
	}
}
