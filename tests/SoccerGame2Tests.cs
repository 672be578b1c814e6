/*
 * Plays SoccerGame2 end to end in one test that builds the scene three times: doll dragging and a
 * missed shot, a scored goal, and game over with its buttons. Taps are given as pointer pixels
 * from the bottom, while GUI rectangles are measured from the top of a 960-pixel screen. A tap at
 * pointer y maps to GUI y 960 − y, so a tap at 263 lands at 697.
 */
using UnityEngine;
using Xunit;

public class SoccerGame2Tests
{
	static Transform Ball => GameObject.Find("ball2").transform;

	[Fact]
	public void DollDragKicksGoalsMissesAndGameOver()
	{
		var game = Host.Start<SoccerGame2>();
		Host.Play("wait 1");
		Assert.Equal(3, game.GameMode);
		// All four sounds start muted.
		Assert.Equal(0, game.MissSound.volume + game.GoalSound.volume + game.GameOverSound.volume + game.NextSound.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("cb"));
		Assert.True(Ball.rigidbody.velocity.x < 0);
		Host.Play("down 50 50", "up 50 50");
		Assert.Equal(new Vector3(0, 1, 0), Ball.position);
		Assert.Equal(Vector3.zero, Ball.rigidbody.velocity);
		var doll = game.Dolls[0].transform;
		var second = GameObject.Find("doll1").transform.position;
		// Dragging moves only the first doll: it ends near x 0 and z 4 and faces +x, while doll1
		// stays where it was.
		Host.Play("down 20 760", "move 620 150", "up 620 150", "down 320 500", "move 527 500");
		Assert.InRange(doll.position.x, -0.5f, 0.5f);
		Assert.InRange(doll.position.z, 3.5f, 4.5f);
		Assert.Equal(1, doll.forward.x, 3);
		Assert.Equal(second, GameObject.Find("doll1").transform.position);
		// The button at GUI y 860 to 960 shows the drag distance, which is also saved under "mag".
		Assert.Contains($"Button {game.DragDistance} (100, 860, 300, 100)", Host.Play("show"));
		Assert.Equal(game.DragDistance, PlayerPrefs.values["mag"]);
		// Each move lowers the pointer by 2 pixels, so the Mouse Y axis reads −2 in each of those
		// frames; after 30 frames the shot has missed and one ball is used up.
		var output = Host.Play("up 527 500", "down 320 500", "move 320 498", "move 320 496", "move 320 494", "move 320 492", "wait 30");
		Assert.Contains("up:", output);
		Assert.Contains("sound MissSound", output);
		Assert.Equal(2, game.BallsLeft);
		Assert.Contains("sound NextSound", Host.Until(() => game.StateTimer == 0));
		Assert.Equal((0, 0f), (game.GameState, Ball.position.z));

		game = Host.Start<SoccerGame2>();
		Host.Play("wait 100");
		// After 100 frames the keeper has moved past x 3.
		Assert.True(GameObject.Find("Goalkeeper").transform.position.x > 3);
		Ball.position = new Vector3(0, 6, 52);
		Host.Play("wait 1");
		// A ball at height 6 within the goal's z does not count, but at height 0.7 it scores.
		Assert.Equal(0, game.Score);
		Ball.position = new Vector3(0, 0.7f, 52);
		Assert.Contains("sound GoalSound", Host.Play("wait 1"));
		Assert.Equal(1, game.Score);
		Assert.Equal(0.2f, game.KeeperMaxSpeed, 3);

		game = Host.Start<SoccerGame2>();
		Host.Play("wait 1");
		game.BallsLeft = 0;
		game.Score = 2;
		Ball.position = new Vector3(0, 0.7f, -5);
		output = Host.Play("wait 1", "show");
		Assert.Contains("sound GameOverSound", output);
		Assert.Contains("DrawTexture over", output);
		Assert.Contains("Box Score 2\nBest 2", output);
		// The tap at GUI y 697 stores the best score under "fb".
		Host.Play("down 320 263", "up 320 263");
		Assert.Equal(2, PlayerPrefs.GetInt("fb"));
		// Pointer y 167 is GUI y 793, the share button, which opens a tweet with the score.
		Assert.Contains("open https://mobile.twitter.com/compose/tweet?status=I scored 2pts", Host.Play("down 320 167", "up 320 167"));
		// Pointer y 360 is GUI y 600, the retry button: the score resets and the state timer is
		// set to 150, and the balls are refilled on the next frame.
		Host.Play("down 320 360", "up 320 360");
		Assert.Equal(0, game.Score);
		Assert.Equal(150, game.StateTimer);
		Host.Play("wait 1");
		Assert.Equal(3, game.BallsLeft);
		game.BallsLeft = 0;
		Ball.position = new Vector3(0, 0.7f, -5);
		Host.Play("wait 1");
		// With no balls left and the ball behind at z −5, the game ends in state −1 and "cb" is
		// cleared; the tap at GUI y 890 then sets mode 0 and "cb" back to 1.
		Assert.Equal(-1, game.GameState);
		Assert.Equal(0, PlayerPrefs.GetInt("cb"));
		Host.Play("down 320 70", "up 320 70");
		Assert.Equal(0, game.GameMode);
		Assert.Equal(1, PlayerPrefs.GetInt("cb"));
	}
}
