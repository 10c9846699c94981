// Plays the host's part: loads a scene built in code and plays it with the Unity stand-in's
// player loop, printing what a player would see and hear.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// No argument gives the empty string, which falls to the usage text and exit code 1.
		switch (args.Length > 0 ? args[0] : "")
		{
			case "splash":
				Scenes.Splash();
				Player.Play(0);
				for (int level = 1; level <= 5; level++)
					Console.WriteLine("SavedLevel{0} = {1}", level, PlayerPrefs.GetInt("SavedLevel" + level));
				// Six seconds takes the splash past its 5 s mark.
				Player.Play(6);
				return 0;
			case "static":
				var renderer = Scenes.Static().GetComponent<Renderer>();
				for (int i = 0; i < 5; i++)
				{
					Player.Frame();
					Console.WriteLine("[{0,6:0.00} s] _MainTex offset {1}", Time.time, renderer.material.GetTextureOffset("_MainTex"));
				}
				return 0;
			case "level2":
			case "level4":
			case "level5":
				// Index 5 is the digit after "level", so "level4" gives 4; the remaining arguments
				// pass on as options.
				PlayLevel(args[0][5] - '0', args.Skip(1).ToArray());
				return 0;
			default:
				Console.WriteLine("usage: dotnet run --project example -- splash | static | level2|level4|level5 [seconds [seats [mission]]]");
				return 1;
		}
	}

	static void PlayLevel(int level, string[] options)
	{
		var controller = Scenes.Level(level, options);
		// One line per second, two seconds past the timer rounded up, so the round's end is shown.
		for (int second = 1; second <= Math.Ceiling(controller.gameTimer) + 2; second++)
		{
			Player.Play(1);
			var seats = GameObject.FindGameObjectsWithTag("customer").Select(c =>
				"seat " + ((CustomerController)c.GetComponent(typeof(CustomerController))).mySeat + ": " + c.name).ToArray();
			Console.WriteLine("[{0,6:0.00} s] time {1}  money {2}  mission {3}  customers: {4}", Time.time, Scenes.Text(controller.timeText),
				Scenes.Text(controller.moneyText), Scenes.Text(controller.missionText), seats.Length > 0 ? string.Join(", ", seats) : "none");
		}
		Console.WriteLine("Win shown: {0}, Lose shown: {1}", controller.Win.activeSelf, controller.Lose.activeSelf);
		Console.WriteLine("SavedLevel{0} = {1}", level, PlayerPrefs.GetInt("SavedLevel" + level));
		// SavedLevel is printed before and after Quit, since Quit calls every active behaviour's
		// OnApplicationQuit.
		Application.Quit();
		Console.WriteLine("SavedLevel{0} = {1}", level, PlayerPrefs.GetInt("SavedLevel" + level));
	}
}
