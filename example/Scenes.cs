// Plays the host's part: builds each scene in code, as the editor's scene would hold it. The game
// logic is all in src/.
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds each scene in code. Each method first loads the level by name, which empties the scene
/// and its coroutines. It then creates the game objects and components the scripts expect and fills
/// the controller's public fields. The returned component is what Program and the tests drive and
/// inspect.
/// </summary>
public static class Scenes
{
	public static Splash Splash()
	{
		Application.LoadLevel("SceneSplash");
		return new GameObject("Splash").AddComponent<Splash>();
	}

	public static Static Static()
	{
		Application.LoadLevel("SceneStatic");
		var tv = new GameObject("TV");
		tv.AddComponent<Renderer>();
		return tv.AddComponent<Static>();
	}

	// Options: game time in seconds, seat count and mission; the controller's own values stay
	// where none is given.
	public static dynamic Level(int level, params string[] options)
	{
		Application.LoadLevel("SceneLevel" + level);
		var go = new GameObject("GameController");
		go.AddComponent<AudioSource>();
		// The controller is dynamic because the three level controllers are separate types, so
		// every field below is bound by name at run time and must exist on each of them.
		dynamic controller = level == 2 ? go.AddComponent<MainGameController2>()
			: level == 4 ? (MonoBehaviour)go.AddComponent<MainGameController4>()
			: go.AddComponent<MainGameController5>();
		if (options.Length > 0)
			controller.gameTimer = float.Parse(options[0], CultureInfo.InvariantCulture);
		// With no seat count, four seats are built.
		int seats = options.Length > 1 ? int.Parse(options[1]) : 4;
		if (options.Length > 2)
			controller.mission = int.Parse(options[2]);
		controller.backgroundMusic = new GameObject("BackgroundMusic").AddComponent<AudioSource>();
		controller.moneyText = Text("MoneyText");
		controller.missionText = Text("MissionText");
		controller.timeText = Text("TimeText");
		controller.timeEndSfx = new AudioClip { name = "TimeEnd" };
		controller.winSfx = new AudioClip { name = "Win" };
		controller.loseSfx = new AudioClip { name = "Lose" };
		controller.Win = new GameObject("Win");
		controller.Lose = new GameObject("Lose");
		controller.availableSeatForCustomers = new bool[seats];
		var positions = new Vector3[seats];
		// Seat i stands 2 units along x, so four seats sit at x = 0, 2, 4 and 6.
		for (int i = 0; i < seats; i++)
			positions[i] = new Vector3(2 * i, 0, 0);
		controller.seatPositions = positions;
		// Both customers are prefabs, taken out of the scene, so only their clones are played and
		// found by tag.
		controller.customers = new[] { Customer("Customer1"), Customer("Customer2") };
		return controller;
	}

	public static string Text(GameObject go)
	{
		return ((TextMesh)go.GetComponent(typeof(TextMesh))).text;
	}

	static GameObject Text(string name)
	{
		var go = new GameObject(name);
		go.AddComponent<TextMesh>();
		return go;
	}

	static GameObject Customer(string name)
	{
		// Instantiate copies the tag, so each clone is found as a customer.
		var go = new GameObject(name) { tag = "customer" };
		go.AddComponent<CustomerController>();
		return Player.Prefab(go);
	}
}
