// The host's part, done by Unity in the game: builds the scene in code, attaches the game script with
// its Inspector fields filled, feeds pointer and key input read from standard input, runs frames and
// prints the screen.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The first argument names the game script class, SoccerGame by default, and the optional
	/// second names a RuntimePlatform member; commands are then read until input ends or the game
	/// quits.
	/// </summary>
	public static void Main(string[] args)
	{
		Build(args.Length > 0 ? args[0] : "SoccerGame", args.Length > 1 ? args[1] : null);
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) { }
	}

	static GameObject Box(string name, string tag, Vector3 position, Vector3 size)
	{
		var box = new GameObject(name) { tag = tag };
		box.transform.position = position;
		box.AddComponent<Collider>().size = size;
		return box;
	}

	// The scene, and the game script ("SoccerGame" or "SoccerGame2") on the last object.
	public static MonoBehaviour Build(string script, string platform)
	{
		// Reset must come first: it empties the object list and sets the platform back to
		// LinuxPlayer.
		Engine.Reset();
		if (platform != null) Application.platform = Enum.Parse<RuntimePlatform>(platform);
		Box("Field", "Field", new Vector3(0, -0.5f, 25), new Vector3(200, 1, 200));
		Box("Net", "Kale", new Vector3(0, 2, 56), new Vector3(10.4f, 4, 1));
		var ball = Box("ball2", "ball", new Vector3(0, 0.7f, 0), new Vector3(1.4f, 1.4f, 1.4f));
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Top>();
		ball.AddComponent<BallKicker>();
		var keeper = Box("Goalkeeper", "Untagged", new Vector3(0, 1.2f, 48), new Vector3(1, 2.4f, 1));
		var tap = new GameObject("tap");
		// Only the first doll gets a collider, as a trigger, and BallKicker2; dolls 1 to 11 are
		// bare tagged objects at the origin.
		var firstDoll = Box("doll0", "doll", Vector3.zero, new Vector3(1, 2, 1));
		firstDoll.GetComponent<Collider>().isTrigger = true;
		firstDoll.AddComponent<BallKicker2>();
		for (int i = 1; i < 12; i++) new GameObject("doll" + i) { tag = "doll" };
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 14, 15);
		camera.transform.rotation = Quaternion.Euler(30, 0, 0);

		// A class name that Type.GetType does not find gives null, and AddComponent then throws.
		var game = (MonoBehaviour)new GameObject(script).AddComponent(Type.GetType(script));
		var transforms = new Dictionary<string, Transform> {
			["ball"] = ball.transform, ["gk"] = keeper.transform, ["Goalkeeper"] = keeper.transform,
			["tap"] = tap.transform, ["doll"] = firstDoll.transform };
		foreach (var field in game.GetType().GetFields())
		{
			// Each Transform field takes the object stored under its own name, so gk and
			// Goalkeeper both give the keeper and a name not in the dictionary throws.
			if (field.FieldType == typeof(Transform)) field.SetValue(game, transforms[field.Name]);
			if (field.FieldType == typeof(Texture)) field.SetValue(game, new Texture { name = field.Name });
			// Each sound gets its own object named after its field, which is the name
			// AudioSource.Play prints.
			if (field.FieldType == typeof(AudioSource)) field.SetValue(game, new GameObject(field.Name).AddComponent<AudioSource>());
			if (field.FieldType == typeof(GUISkin)) field.SetValue(game, new GUISkin());
		}
		return game;
	}

	// One command; false once the game has quit.
	public static bool Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0])
		{
			case "down": case "move": case "up":
				// Coordinates are pixels from the bottom-left; one frame runs at once, since the
				// frame clears the press and release when it ends.
				Input.Pointer(words[0], float.Parse(words[1]), float.Parse(words[2]));
				Engine.Frame();
				break;
			case "key":
				Input.KeyUp(Enum.Parse<KeyCode>(words[1]));
				Engine.Frame();
				break;
			case "wait":
				// At timeScale 1 each frame adds 0.02 s, so wait 50 is one second of game time;
				// the loop stops early once the game quits.
				for (int i = int.Parse(words[1]); i > 0 && !Application.quit; i--) Engine.Frame();
				break;
			case "show":
				foreach (var gameObject in GameObject.all) Console.WriteLine($"{gameObject.name} {gameObject.transform.position}");
				foreach (var call in GUI.drawn) Console.WriteLine(call);
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
		return !Application.quit;
	}
}
