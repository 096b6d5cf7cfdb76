using UnityEngine;
using Xunit;

/// <summary>
/// The vehicles fly on the stand-in's physics, with controller input.
/// </summary>
public class VehicleTests
{
	static bool Crashed()
	{
		// Forty idle frames come first, so a crash that happens during them is still caught.
		Host.Run("40");
		return Host.Find<SoundEffectManager>()._Crash.isPlaying && Host.Shows("Crashed!");
	}

	/// <summary>
	/// Places the vehicle at a height and tilt, falling at the given speed, and lets it drop.
	/// </summary>
	static bool CrashesFrom(string level, float height, float roll, float fall = 0)
	{
		GameObject vehicle = Host.Play(level);
		vehicle.transform.position = new Vector3(0, height, 0);
		// The roll is about the z axis, which tilts the vehicle sideways.
		vehicle.transform.rotation = Quaternion.Euler(new Vector3(0, 0, roll));
		// A nonzero fall gives the vehicle a downward speed, so it hits the ground hard instead of
		// settling.
		vehicle.GetComponent<Rigidbody>().velocity = new Vector3(0, -fall, 0);
		Host.Run("150");
		return Crashed();
	}

	/// <summary>
	/// Plays the script lines with physics steps of the given length, then puts back 0.02 s.
	/// </summary>
	static void RunWithStep(float step, params string[] lines)
	{
		Time.fixedDeltaTime = step;
		try
		{
			Host.Run(lines);
		}
		finally
		{
			// Time.Reset leaves fixedDeltaTime alone, so a changed step would carry into later
			// tests if it were not restored here, even when a line throws.
			Time.fixedDeltaTime = 0.02f;
		}
	}

	/// <summary>
	/// Presses Fire1 in a frame that runs no physics step, then plays a frame that runs one.
	/// </summary>
	static void PressBetweenSteps()
	{
		RunWithStep(0.04f, "1 Fire1", "1");
	}

	[Fact]
	public void MicroPlaneTakesOffAndClimbsOnTheStick()
	{
		GameObject plane = Host.Play("Micro1A");
		// After 100 frames of Fire1 and 100 frames released, the plane is still below 3 along z.
		Host.Run("100 Fire1", "100");
		Assert.True(plane.GetComponent<Rigidbody>().velocity.z < 3);
		Host.Run("400 Fire1");
		Assert.True(plane.GetComponent<Rigidbody>().velocity.z > 20);
		Assert.True(plane.transform.position.y > 2.5f);
		// A negative Vertical pulls the nose up: forward.y rises past 0.3 and the height passes
		// 10.
		Host.Run("75 Fire1 Vertical=-0.5");
		Assert.True(plane.transform.forward.y > 0.3f);
		Assert.True(plane.transform.position.y > 10);
		Assert.False(Host.Find<GameManager>().IsGameFinished());
	}

	[Fact]
	public void MicroPlaneFailsOnImpactTiltOrBelowHeightOne()
	{
		// The cases are a level rest at 2.5 (no crash), a 30-per-second drop from 3, an 80-degree
		// roll at 2.05, and a start at 0.5, below height one.
		Assert.False(CrashesFrom("Micro1A", 2.5f, 0));
		Assert.True(CrashesFrom("Micro1A", 3, 0, 30));
		Assert.True(CrashesFrom("Micro1A", 2.05f, 80));
		Assert.True(CrashesFrom("Micro1A", 0.5f, 0));
	}

	[Fact]
	public void ChopperLiftsTurnsTiltsAndLevelsItself()
	{
		GameObject chopper = Host.Play("Chopper1A");
		// Vertical2 at -1 lifts the chopper; the later lines keep -0.3 so it stays up while
		// turning and tilting.
		Host.Run("60 Vertical2=-1");
		Assert.True(chopper.transform.position.y > 4);
		Host.Run("20 Vertical2=-0.3 Horizontal2=1");
		Assert.True(Mathf.Abs(chopper.transform.forward.x) > 0.1f);
		Host.Run("20 Vertical2=-0.3 Vertical=1");
		Assert.True(chopper.transform.forward.y < -0.1f);
		Host.Run("20 Vertical2=-0.3 Horizontal=1");
		Assert.True(Mathf.Abs(chopper.transform.right.y) > 0.1f);
		Host.Run("150 Vertical2=-0.3");
		// With no stick held for 150 frames, up.y returns above 0.98.
		Assert.True(chopper.transform.up.y > 0.98f);
		Assert.False(Host.Find<GameManager>().IsGameFinished());
	}

	[Fact]
	public void ChopperFailsOnTiltOrBelowHeightOne()
	{
		Assert.False(CrashesFrom("Chopper1A", 3, 0));
		Assert.True(CrashesFrom("Chopper1A", 3, 0, 30));
		Assert.True(CrashesFrom("Chopper1A", 2.05f, 80));
		Assert.True(CrashesFrom("Chopper1A", 0.5f, 0));
	}

	[Fact]
	public void SkydiverJumpsOpensTheChuteAndLandsInTheZone()
	{
		GameObject diver = Host.Play("Skydive1A");
		Vector3 door = diver.transform.position;
		Host.Run("50");
		Assert.Equal(door.y, diver.transform.position.y);
		Host.Run("1 Fire1", "199");
		Assert.True(diver.transform.position.y < 250);
		// Fire1 on the pause screen resumes and leaves the chute closed.
		Host.Run("1 Menu", "5", "1 Fire1", "5");
		Assert.False(diver.GetComponent<Skydiver>().Rig.activeSelf);
		Host.Run("1 Fire1");
		Assert.True(diver.GetComponent<Skydiver>().Rig.activeSelf);
		Host.Run("200");
		Assert.True(diver.GetComponent<Rigidbody>().velocity.y > -10);
		Host.Run("1500", "250");
		// The diver must show the exact result text with all 5 rings.
		Assert.True(Host.Shows("A\n@@@\n ( 5/5 rings )"));

		// With the chute opened at once, the glide ends past the zone.
		Host.Play("Skydive1A");
		Host.Run("1 Fire1", "10", "1 Fire1", "2500");
		Assert.True(Crashed());

		diver = Host.Play("Skydive1A");
		// Fire1 pressed in a frame with no physics step must still start the jump.
		PressBetweenSteps();
		Host.Run("10");
		Assert.True(diver.transform.position.y < door.y);
	}

	[Fact]
	public void ParasailIsTowedByTheBoatAndLandsOrEndsWithTheLoop()
	{
		GameObject sailer = Host.Play("Skydive1B");
		SplineFollower path = Host.Find<SplineFollower>();
		Assert.False(path.enabled);
		Host.Run("1 Fire1");
		Assert.True(path.enabled);
		Assert.True(sailer.GetComponent<Parasaler>().Rig.activeSelf);
		Host.Run("450");
		Assert.True(sailer.transform.position.y > 25);
		RopeSystem rope = Host.Find<RopeSystem>();
		Vector3 middle = (rope.Obj1.position + rope.Obj2.position) * 0.5f;
		// The rope's middle node hangs 7 below the midpoint of its two ends, checked to 3
		// decimals.
		Assert.Equal(middle.y - 7, rope.Node[2].position.y, 3);
		Assert.True((path.ObjectToMove.position - sailer.transform.position).magnitude < 75);
		Assert.True(sailer.transform.position.z > 100);
		Host.Run("50", "200 Vertical=1", "300");
		Assert.True(Host.Shows("D\n \n ( 1/7 rings )"));

		sailer = Host.Play("Skydive1B");
		Host.Run("1 Fire1", "4000");
		Assert.True(Host.Find<GameManager>().IsGameFinished());
		Assert.True(sailer.transform.position.y > 10);
		Assert.False(Host.Shows("Crashed!"));

		Host.Play("Skydive1B");
		PressBetweenSteps();
		// A Fire1 pressed between physics steps still starts the tow.
		Assert.True(Host.Find<SplineFollower>().enabled);
	}

	/// <summary>
	/// The AI plane's speed after 2 s of its take-off, with physics steps of the given length.
	/// </summary>
	static float AISpeed(float step)
	{
		Host.Play("Micro1B");
		RunWithStep(step, "100");
		return Host.Find<AirPlane>().GetComponent<Rigidbody>().velocity.magnitude;
	}

	[Fact]
	public void AIPlaneClimbsThenChasesItsTarget()
	{
		// Halving the step may change the speed after take-off by at most 10 percent.
		Assert.InRange(AISpeed(0.01f) / AISpeed(0.02f), 0.9f, 1.1f);

		GameObject player = Host.Play("Micro1B");
		Transform ai = Host.Find<AirPlane>().transform;
		float climbed = 0;
		// The climb is checked every 50 frames for at most 1000 frames, and the loop stops once a
		// height of 50 is reached.
		for (int i = 0; i < 20 && climbed < 50; i++)
		{
			Host.Run("50");
			climbed = System.Math.Max(climbed, ai.position.y);
		}
		Assert.True(climbed >= 50);
		float far = (ai.position - player.transform.position).magnitude;
		float near = far;
		for (int i = 0; i < 20; i++)
		{
			Host.Run("50");
			near = System.Math.Min(near, (ai.position - player.transform.position).magnitude);
		}
		// The closest approach over 1000 more frames must be under a third of the starting gap.
		Assert.True(near < far / 3);
	}
}
