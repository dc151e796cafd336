// Test helper: each test starts the app afresh, with the scene that example/ builds and a known map.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for every test class; xUnit builds a new instance for each test, so the constructor runs
/// before every test and wipes PlayerPrefs, the installed package list and the captured output.
/// </summary>
public abstract class GameTest {
	protected StringWriter Out = new StringWriter();//Всё, что игра напечатала

	protected GameTest () {
		PlayerPrefs.DeleteAll();
		AndroidJavaObject.Installed.Clear();
		// Console output goes to Out so tests can search printed lines such as "sound: GameOver".
		Console.SetOut(Out);
	}

	//Новый запуск приложения; PlayerPrefs остаются
	protected static Scene NewApp (int seed = 1, Action beforeStart = null) {
		// Engine is cleared first and the hook runs after it, so what the hook sets up, such as an
		// owned purchase in the store, is still there when the new scene starts.
		Engine.Clear();
		beforeStart?.Invoke();
		// ListnersAdded is a private static of GoogleBillingManager, so it is set back to false by
		// reflection before each new scene is built.
		typeof(GoogleBillingManager).GetField("ListnersAdded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		// The same seed gives the same UnityEngine.Random sequence in every run.
		UnityEngine.Random.InitState(seed);
		Scene scene = new Scene();
		scene.Run(Scene.Frame);
		return scene;
	}

	protected static void RunUntil (Scene scene, Func<bool> done, float seconds) {
		// done is checked before each frame, so a condition already true costs no frame; otherwise
		// at most seconds / Scene.Frame frames run, and the caller must assert the outcome itself.
		for (int i = 0; i < seconds / Scene.Frame && !done(); i++) scene.Run(Scene.Frame);
	}

	protected static bool Has (Scene scene, Vector3 cell) {
		// Positions are compared exactly: only an active block or the active start block on that
		// very point counts.
		return scene.Map.Bloc.Exists(b => b.Active && b.transform.position == cell) || scene.Map.StartBloc.Active && scene.Map.StartBloc.transform.position == cell;
	}

	//Ведём шарик: в центре блока поворачиваем туда, где дорожка длиннее
	protected static void Drive (Scene scene, float seconds, Action eachFrame = null) {
		// decided starts at (1,1,1), which no rounded cell can equal because cells have even
		// coordinates, so the first cell is always judged.
		Vector3 last = scene.Player.transform.position, dir = Vector3.right, decided = Vector3.one;
		for (int i = 0; i < seconds / Scene.Frame && CoreGame.curSTGame == CoreGame.StatusGame.Play; i++) {
			Vector3 p = scene.Player.transform.position;
			if (p != last) {
				dir = p.x > last.x ? Vector3.right : Vector3.forward;
				// Blocks are 2 apart, so rounding to the nearest even value gives the current
				// cell: x 3.9 gives Round(1.95) * 2 = 4.
				Vector3 cell = new Vector3((float)Math.Round(p.x / 2) * 2, 0, (float)Math.Round(p.z / 2) * 2);
				Vector3 side = dir == Vector3.right ? Vector3.forward : Vector3.right;
				// One decision per cell, made once the ball is within 0.15 of the cell centre or
				// past it along its direction; a tap is sent when the side branch reaches farther
				// than the straight one.
				if (cell != decided && (dir == Vector3.right ? p.x - cell.x : p.z - cell.z) > -0.15f) {
					decided = cell;
					if (Reach(scene, cell + side * 2, 8) > Reach(scene, cell + dir * 2, 8)) Input.Tap();
				}
			}
			last = p;
			scene.Run(Scene.Frame);
			eachFrame?.Invoke();
		}
	}

	static int Reach (Scene scene, Vector3 cell, int depth) {
		// Searches forward and right up to depth cells; an active portal returns all the depth
		// left, so a path into a portal scores as if it ran on, and a missing cell gives 0. From
		// depth 8, three cells and then a gap score 3.
		if (depth == 0 || scene.Map.Teleport.Exists(t => t.Active && t.transform.position == cell)) return depth;
		if (!Has(scene, cell)) return 0;
		return 1 + Math.Max(Reach(scene, cell + Vector3.right * 2, depth - 1), Reach(scene, cell + Vector3.forward * 2, depth - 1));
	}
}
