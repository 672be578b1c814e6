/*
 * Plays SoccerGame through its title, corner and penalty modes, the goalkeeper, game over, pause
 * and the platform-specific parts. PenaltyFromTitle taps the Penalty Kick button and then the
 * field, Goal aims a shot at the far post from the ball, and Miss waits for the next ball and
 * shoots it backwards. Until returns the printed output of the frames it ran, so sounds and logs
 * are checked as text. Pointer y counts from the bottom, while GUI rectangles count from the top
 * of a 960-pixel screen.
 */
using UnityEngine;
using Xunit;

public class SoccerGameTests
{
	static Transform Ball => GameObject.Find("ball2").transform;
	static Transform Keeper => GameObject.Find("Goalkeeper").transform;

	// Penalty Kick on the title, a tap, and the ball on the spot.
	static void PenaltyFromTitle() => Host.Play("down 320 270", "up 320 270", "down 320 300", "up 320 300", "wait 150");

	/// <summary>
	/// The platform name is passed to Host.Start, which lets tests run as IPhonePlayer or
	/// WP8Player.
	/// </summary>
	static SoccerGame Penalty(string platform = null)
	{
		var game = Host.Start<SoccerGame>(platform);
		PenaltyFromTitle();
		return game;
	}

	// A hard shot from the spot to the side of the goal away from the ball.
	static string Goal(SoccerGame game)
	{
		// The target x is 3.5 on the side away from the ball, at 22 pixels per unit from the
		// centre at 320; a ball at x 2 gives (−3.5 − 2) × 22 = −121, so the aim is 199.
		int aim = 320 + (int)(((Ball.position.x > 0 ? -3.5f : 3.5f) - Ball.position.x) * 22);
		// Presses at (320, 300), drags 300 pixels up to the aim and lets go, then runs frames
		// until the goal state leaves 0.
		return Host.Play("down 320 300", $"move {aim} 600", $"up {aim} 600") + Host.Until(() => game.GoalState != 0);
	}

	// The next ball shot back out of the pitch.
	static string Miss(SoccerGame game) =>
		Host.Until(() => game.GoalState == 0) + Host.Play("down 320 600", "move 320 10", "up 320 10") + Host.Until(() => game.GoalState != 0);

	[Fact]
	public void CornerKickComesInFromTheCornerAndAShotScores()
	{
		var game = Host.Start<SoccerGame>();
		// A tap at pointer y 384 is GUI y 576, inside the Corner Kick button that spans 480 to
		// 614.4.
		Assert.Contains("DrawTexture ck", Host.Play("down 320 384", "up 320 384", "wait 1", "show"));
		Host.Play("down 320 300", "up 320 300", "wait 20");
		// Twenty frames later the camera has come closer than z 15.
		Assert.True(Camera.main.transform.position.z < 15);
		var output = Host.Play("wait 129");
		// se4 sounds when the corner is taken; the ball is near x 31 to 32 and heads in towards
		// negative x and z.
		Assert.Contains("sound se4", output);
		var velocity = Ball.rigidbody.velocity;
		Assert.InRange(Ball.position.x, 31, 32);
		Assert.InRange(velocity.x, -30, -21);
		Assert.InRange(velocity.z, -15, -6);
		Host.Until(() => Ball.position.x < 2);
		Host.Play("down 320 300", "move 250 600");
		var tap = GameObject.Find("tap").transform.position;
		Host.Play("up 250 600");
		// The shot has a fixed height of 6, and its x and z are three times the distance from the
		// drag start to the tap marker.
		Assert.Equal(6, Ball.rigidbody.velocity.y);
		Assert.Equal((tap.x - game.DragStartX) * 3, Ball.rigidbody.velocity.x);
		Assert.Equal((tap.z - game.DragStartZ) * 3, Ball.rigidbody.velocity.z);
		output = Host.Until(() => game.GoalState != 0, 50) + Host.Play("show");
		Assert.Contains("sound se1", output);
		Assert.Contains("DrawTexture goal", output);
		Assert.Contains("Label Score 1", output);
		// After a goal the keeper's top speed reads 0.2.
		Assert.Equal(0.2f, game.KeeperMaxSpeed, 3);
		output = Host.Play("wait 100");
		Assert.Contains("sound se4", output);
		output = Host.Until(() => game.GoalState == 2) + Host.Play("show");
		Assert.Contains("sound se2", output);
		Assert.Contains("DrawTexture miss", output);
		Assert.Equal(2, game.BallsLeft);
		// With no balls left, the next miss ends the game; the retry tap at GUI y 614 starts over
		// with three balls in corner mode.
		game.BallsLeft = 0;
		Host.Until(() => game.GoalState == -1);
		Host.Play("down 320 346", "up 320 346", "wait 300");
		Assert.Equal(3, game.BallsLeft);
		Assert.Contains("DrawTexture ck", Host.Play("show"));
	}

	[Fact]
	public void PenaltyKickComesNearerPerGoalAndTheShotTimerMisses()
	{
		var game = Host.Start<SoccerGame>();
		// Pointer y 270 is GUI y 690, inside the Penalty Kick button that spans 624 to 758.4.
		Assert.Contains("DrawTexture pk", Host.Play("down 320 270", "up 320 270", "wait 1", "show"));
		Host.Play("down 320 300", "up 320 300", "wait 150");
		// The penalty spot is at z 30 with the camera at z 20, and the ball's x is spread between
		// −5 and 4.
		Assert.Equal(30, Ball.position.z);
		Assert.InRange(Ball.position.x, -5, 4);
		Assert.Equal(20, Camera.main.transform.position.z);
		var spot = Ball.position;
		// A ball too high over the goal does not score.
		Ball.position = new Vector3(0, 6, 52);
		Host.Play("wait 1");
		Assert.Equal(0, game.GoalState);
		Ball.position = spot;
		Assert.Contains("sound se1", Goal(game));
		Host.Until(() => game.GoalState == 0);
		// Each goal brings the spot and the camera 2 nearer.
		Assert.Equal(28, Ball.position.z);
		Assert.Equal(18, Camera.main.transform.position.z);
		// A one-pixel drag gives a shot that goes nowhere, and 249 frames leave the shot timer
		// just short of a miss.
		Host.Play("down 320 300", "move 320 301", "up 320 301", "wait 249");
		Assert.Equal(0, game.GoalState);
		game.FixedUpdate(); // two fixed steps in the next frame
		Assert.Contains("sound se2", Host.Play("wait 1"));
		Assert.Equal(2, game.BallsLeft);
	}

	[Fact]
	public void GoalkeeperFollowsTheBallAndStopsAShot()
	{
		var game = Penalty();
		for (int i = 0; i < 100; i++)
		{
			float x = Keeper.position.x;
			Host.Play("wait 1");
			// The keeper moves at most 0.3 per frame and stays within x −5 to 5, ending within 1
			// of the ball.
			Assert.InRange(Keeper.position.x - x, -0.3001f, 0.3001f);
			Assert.InRange(Keeper.position.x, -5, 5);
		}
		Assert.InRange(Keeper.position.x - Ball.position.x, -1, 1);
		// A 100-pixel drag is a weak shot that the keeper stops before z 48; after that the keeper
		// stands still.
		Host.Play("down 320 300", "move 320 400", "up 320 400");
		Host.Until(() => game.GoalState != 0, 300);
		Assert.Equal(2, game.GoalState);
		Assert.True(Ball.position.z < 48);
		float still = Keeper.position.x;
		Host.Play("wait 20");
		Assert.Equal(still, Keeper.position.x);
	}

	[Fact]
	public void GameOverKeepsTheBestPerModeAndOffersRetryShareAndTitle()
	{
		var game = Penalty();
		Goal(game);
		for (int i = 0; i < 3; i++) Miss(game);
		var output = Miss(game) + Host.Play("show");
		Assert.Contains("sound se3", output);
		Assert.Contains("DrawTexture over", output);
		// Best scores are kept per mode: the penalty best under "scop" and the corner best under
		// "scoc".
		Assert.Contains("Box Score 1     Best 1", output);
		Assert.Equal(1, PlayerPrefs.GetInt("scop"));
		Assert.Equal(0, PlayerPrefs.GetInt("scoc"));
		// Pointer y 154 is GUI y 806, the share button, which opens a tweet with the score.
		Assert.Contains("open https://mobile.twitter.com/compose/tweet?status=I scored 1pts", Host.Play("down 320 154", "up 320 154"));
		// A retry at GUI y 614 and a new penalty round with no goals leave the best at 1.
		Host.Play("down 320 346", "up 320 346", "down 320 300", "up 320 300", "wait 150");
		for (int i = 0; i < 4; i++) Miss(game);
		Assert.Contains("Box Score 0     Best 1", Host.Play("show"));
		int plays = PlayerPrefs.GetInt("cb");
		// The title button at GUI y 902 returns to the title and adds one to the "cb" count.
		Assert.Contains("DrawTexture tit", Host.Play("down 320 58", "up 320 58", "wait 1", "show"));
		Assert.Equal(plays + 1, PlayerPrefs.GetInt("cb"));
	}

	[Fact]
	public void PauseStopsTimeUntilNoAndYesGoesToTheTitle()
	{
		Penalty();
		// The top-left tap shows the quit question, and with timeScale at 0 the engine skips
		// FixedUpdate and the physics step, so the ball stays still.
		Assert.Contains("Box Quit game ?", Host.Play("down 50 50", "up 50 50", "wait 1", "show"));
		var ball = Ball.position;
		Host.Play("wait 10");
		Assert.Equal(ball, Ball.position);
		// No at GUI point (400, 528) resumes, and Yes at (200, 528) goes to the title.
		Host.Play("down 400 432", "up 400 432", "wait 10");
		Assert.NotEqual(ball, Ball.position);
		Host.Play("down 50 50", "up 50 50", "down 200 432", "up 200 432", "wait 1");
		Assert.Contains("DrawTexture tit", Host.Play("show"));
	}

	[Fact]
	public void WindowsPhoneKeysPauseResumeAndQuitOnTheTitle()
	{
		Penalty("WP8Player");
		// On WP8Player, Escape pauses and Menu resumes, as Time.timeScale shows.
		Host.Play("key Escape");
		Assert.Equal(0, Time.timeScale);
		Host.Play("key Menu");
		Assert.Equal(1, Time.timeScale);
		Host.Play("down 50 50", "up 50 50", "down 200 432", "up 200 432");
		// Escape on the title quits, after which Program.Run reports false.
		Assert.Contains("quit", Host.Play("key Escape"));
		Assert.False(Program.Run("wait 1"));
	}

	[Fact]
	public void GameCenterSignsInShowsTheLeaderboardAndGetsTheBest()
	{
		var game = Host.Start<SoccerGame>("IPhonePlayer");
		Assert.Contains("Authentication failed", Host.Play("wait 1"));
		// Pointer y 160 is GUI y 800, inside the Game Center button that spans 768 to 844.8, which
		// shows the leaderboard.
		var output = Host.Play("down 320 160", "up 320 160", "wait 1", "show");
		Assert.Contains("leaderboard", output);
		Assert.Contains("Button Game Center (192, 768, 256, 76.8)", output);
		PenaltyFromTitle();
		Goal(game);
		game.BallsLeft = 0;
		// On game over on iPhone the score is reported to the "socp" board.
		Assert.Contains("report score 1 to socp", Miss(game));
		// Here the share tap opens no URL and sets "tw" to 1.
		Assert.DoesNotContain("open", Host.Play("down 320 154", "up 320 154"));
		Assert.Equal(1, PlayerPrefs.GetInt("tw"));
	}
}
