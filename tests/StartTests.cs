using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	// The example's scene with the game script, and a random generator that repeats.
	public static T Start<T>(string platform = null) where T : MonoBehaviour
	{
		var game = (T)Program.Build(typeof(T).Name, platform);
		// A fixed seed makes every Random.Range sequence repeat.
		UnityEngine.Random.generator = new System.Random(1);
		return game;
	}

	// Runs frames until the condition holds, at most the limit, and gives back what they printed.
	public static string Until(Func<bool> condition, int limit = 1000)
	{
		var output = "";
		while (!condition() && limit-- > 0) output += Play("wait 1");
		return output;
	}

	// Runs the example's commands and gives back what they printed.
	public static string Play(params string[] commands)
	{
		var output = new StringWriter();
		// Each call gets a fresh buffer, so earlier output is not returned.
		Console.SetOut(output);
		foreach (var command in commands) Program.Run(command);
		return output.ToString();
	}
}

public class StartTests
{
	[Fact]
	public void StartSetsOutTheDollsRollsTheBallAndShowsTheTitle()
	{
		Host.Start<SoccerGame>();
		// Start runs on the first frame and reads this 2. That third play resets "cb" to 0 and
		// sets "ad".
		PlayerPrefs.SetInt("cb", 2);
		var output = Host.Play("wait 5", "show");
		Assert.Contains("ad banner: Bottom Center", output);
		Assert.DoesNotContain("sound", output);
		Assert.Contains("doll0 (-37.50, 0.00, 62.50)", output);
		Assert.Contains("doll1 (0.00, 0.00, -43.75)", output);
		Assert.Contains("ball2 (9.90, 0.70, 32.00)", output);
		// The screen is 640x960, so the title is 0.25 * 640 = 160 from the left.
		Assert.Contains("DrawTexture tit (160, 172.8, 320, 288)", output);
		Assert.Contains("Button Corner Kick (192, 480, 256, 134.4)", output);
		Assert.Contains("Button Penalty Kick (192, 624, 256, 134.4)", output);
		Assert.Equal(0, PlayerPrefs.GetInt("cb"));
		Assert.Equal(1, PlayerPrefs.GetInt("ad"));
		Assert.Contains("DrawTexture ck", Host.Play("down 320 384", "up 320 384", "wait 1", "show"));
	}
}
