/*
 * Drives SoccerGame through whole frames and checks the ball and the dolls: dragging dolls, the
 * ball's slowing rules, the Top push, BallKicker's kick and a doll's contact. Each test builds the
 * scene with Host.Start, which reseeds the random generator, and runs one frame before touching
 * objects, so each script's Start has already run. Throw places the ball and runs one frame, so
 * the velocity it returns includes that frame's FixedUpdate and the physics step that follows it.
 */
using UnityEngine;
using Xunit;

public class BallAndPlayerTests
{
	static Transform Ball => GameObject.Find("ball2").transform;

	// The ball placed and thrown, then one frame.
	static Vector3 Throw(Vector3 position, Vector3 velocity)
	{
		Ball.position = position;
		Ball.rigidbody.velocity = velocity;
		Host.Play("wait 1");
		// Gravity is applied in the physics step after FixedUpdate, so expected y values subtract
		// 9.81 × 0.02 = 0.1962 after the game's own change.
		return Ball.rigidbody.velocity;
	}

	[Fact]
	public void DragInDollModeMovesAndTurnsEveryDoll()
	{
		var game = Host.Start<SoccerGame>();
		Host.Play("wait 1");
		game.GameMode = 3;
		var doll = GameObject.Find("doll5").transform;
		var start = doll.position;
		Host.Play("down 320 400", "move 330 420");
		var moved = doll.position - start;
		Assert.True(moved.magnitude > 0.1f);
		// Every doll moves by the same offset: doll0 starts at (-37.5, 0, 62.5) and must end there
		// plus doll5's move.
		Assert.Equal(new Vector3(-37.5f, 0, 62.5f) + moved, GameObject.Find("doll0").transform.position);
		Assert.Equal(moved.magnitude, game.DollMoveMagnitude, 3);
		Assert.Equal(game.DollMoveMagnitude, PlayerPrefs.values["mag"]);
		Assert.Equal(moved.x / moved.magnitude, doll.forward.x, 3);
		Assert.Equal(moved.z / moved.magnitude, doll.forward.z, 3);
		game.GoalState = 2;
		game.ResetBall();
		Assert.Equal(new Vector3(0, 1, 0), Ball.position);
		Assert.Equal((0, Vector3.zero), (game.GoalState, Ball.rigidbody.velocity));
	}

	[Fact]
	public void BallSlowsWhenTooFastOrLowAndOnContacts()
	{
		Host.Start<SoccerGame>();
		Host.Play("wait 1");
		var velocity = Throw(new Vector3(0, 10, 20), new Vector3(31, 26, 0));
		// Too fast, the ball is divided by 1.01 before gravity: x is 31/1.01 ≈ 30.69 and y is
		// 26/1.01 − 0.1962 ≈ 25.55.
		Assert.Equal(31 / 1.01f, velocity.x, 3);
		Assert.Equal(26 / 1.01f - 9.81f * 0.02f, velocity.y, 3);
		Assert.Equal(5 * 0.97f - 9.81f * 0.02f, Throw(new Vector3(0, 0.9f, 20), new Vector3(0, 5, 0)).y, 3);
		velocity = Throw(new Vector3(0, 2, 54.5f), new Vector3(3, 3, 20));
		// Near the goal line at z 54.5, x and y end divided by three after gravity and z ends at
		// 0, so this change comes after the physics step.
		Assert.Equal(new Vector3(1, (3 - 9.81f * 0.02f) / 3, 0), velocity);
		// At height 0.75 with a downward velocity, x is not slowed at all.
		Assert.Equal(4, Throw(new Vector3(0, 0.75f, 20), new Vector3(4, -1, 0)).x);
		var keeper = GameObject.Find("Goalkeeper").transform.position;
		// Thrown through the goalkeeper's x at z 46.7, x loses a tenth: 2 becomes 1.8.
		Assert.Equal(1.8f, Throw(new Vector3(keeper.x, 1.2f, 46.7f), new Vector3(2, 0, 10)).x, 3);
	}

	[Fact]
	public void YollaPushesTheBallForwardWithASpread()
	{
		Host.Start<SoccerGame>();
		Host.Play("wait 1");
		var top = Ball.GetComponent<Top>();
		Ball.rigidbody.velocity = new Vector3(5, 5, 5);
		top.yolla(100, 1);
		var velocity = Ball.rigidbody.velocity;
		Assert.InRange(velocity.z, 1.3f, 2.7f);
		Assert.InRange(velocity.x, -0.7f, 0.7f);
		Assert.InRange(velocity.y, -0.2f, 0.35f);
		top.yolla(100, 0);
		Assert.InRange(Ball.rigidbody.velocity.x, velocity.x - 0.7f, velocity.x + 0.7f);
		Assert.InRange(Ball.rigidbody.velocity.z, velocity.z + 1.3f, velocity.z + 2.7f);
	}

	[Fact]
	public void KickTakesThePointerMoveSinceThePress()
	{
		Host.Start<SoccerGame>();
		Host.Play("wait 1", "down 100 200", "move 300 500");
		Ball.GetComponent<BallKicker>().Kick();
		// The pointer moved 200 right and 300 up since the press, and the kick gives a fifth of
		// each as x and z: (40, 0, 60).
		Assert.Equal(new Vector3(40, 0, 60), Ball.rigidbody.velocity);
	}

	[Fact]
	public void FirstDollKicksABallPushedAgainstIt()
	{
		Host.Start<SoccerGame>();
		Host.Play("wait 1");
		Ball.position = new Vector3(-37.5f, 0.7f, 65.5f);
		Ball.rigidbody.velocity = new Vector3(0, 0, -5);
		// Pushed back into doll0, the ball turns to positive z within ten frames, and the output
		// must show the "up:" line.
		Assert.Contains("up:", Host.Until(() => Ball.rigidbody.velocity.z > 0, 10));
		Ball.rigidbody.velocity = new Vector3(0, 0, -50);
		Assert.Contains("tri:ball", Host.Play("wait 3"));
	}
}
