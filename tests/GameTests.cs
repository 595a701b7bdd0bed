/*
 * Drives a fresh Scene through lines of the same words the example reads from the console, then
 * checks what the car, HUD, wheels, camera and settings show. Run steps the lines in order on one
 * scene, so each line starts from the state the last one left, and a test may keep stepping the
 * scene it returns. Rpm and Times parse numbers back out of HUD text, so they depend on its exact
 * layout.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays in a scene of its own, built as the example builds it
public class GameTests {
	static Scene Run(params string[] lines) {
		Scene scene = new Scene();
		foreach (string line in lines) {
			scene.Step(line);
		}
		return scene;
	}

	/// <summary>
	/// Takes the second space-separated word, so "RPM: 1234   | Gear: 1" gives 1234.
	/// </summary>
	static float Rpm(Scene scene) => float.Parse(scene.car.rpmUI.text.Split(' ')[1]);
	/// <summary>
	/// In hierarchy order, so RL, RR, FL, FR as the scene adds the wheels.
	/// </summary>
	static float[] Torques(Scene scene) => scene.wheels.Select(w => w.WheelCollider.motorTorque).ToArray();

	[Fact]
	public void Drive() {
		Scene scene = Run("Vertical=1 Horizontal=0.5");
		// engineTorque[0] x 0.1 x first gear's 30 / two powered wheels
		Assert.Equal(new float[] { 450, 450, 0, 0 }, Torques(scene));
		Assert.Equal(15, scene.wheels[2].WheelCollider.steerAngle, 2);
		// The rev limiter takes the torque away above 7500 RPM, the engine cuts out above 8000
		while (Rpm(scene) <= 7500) {
			// Each step runs one frame; the loop has no other bound, so it only ends once RPM
			// passes 7500.
			scene.Step("Vertical=1");
		}
		Assert.Equal(-10 * 30 / 2, Torques(scene)[0]);
		Assert.Equal(Color.red, scene.car.rpmUI.color);
		// The underscore becomes a space, giving the "Shift Up" button, which Step holds for the
		// first frame only.
		scene.Step("Shift_Up");
		scene.Step("frames=100 Vertical=1");
		scene.Step("Shift_Down Vertical=1");
		Assert.Equal(0, Torques(scene)[0]);
		scene.Step("frames=200 Vertical=-0.5");
		Assert.Equal(1000, scene.wheels[3].WheelCollider.brakeTorque);
		// Four wheels at 1000 brake each take 4000 x 0.02 / 0.5 / 1000 = 0.16 m/s off the speed
		// per frame, and Physics stops at zero rather than reversing.
		Assert.Equal(0, scene.body.velocity.magnitude);
	}

	[Fact]
	public void GearsShiftIntoReverseAndUpToFourthWithoutPassingThem() {
		Scene scene = Run("Shift_Down", "Shift_Down", "frames=50 Vertical=1");
		Assert.Contains("Gear: Reverse", scene.car.rpmUI.text);
		Assert.True(scene.body.velocity.z < -1);
		for (int i = 0; i < 5; i++) {
			scene.Step("Shift_Up");
		}
		Assert.Contains("Gear: 4", scene.car.rpmUI.text);
		// Fourth gear is the last ratio of { 30, 20, 14, 10 }.
		Assert.Equal(10, scene.car.gearRatio);
	}

	[Fact]
	public void Hud() {
		Scene scene = Run("frames=100 Vertical=1");
		float rpm = Rpm(scene);
		Assert.Equal($"RPM: {rpm}   | Gear: 1", scene.car.rpmUI.text);
		Assert.Equal(Color.white, scene.car.rpmUI.color);
		Assert.Equal($"{Mathf.Round(scene.body.velocity.magnitude * 3)} Km/h", scene.car.speedUI.text);
		Assert.Equal(rpm / 7500 * -130, scene.car.pivot.transform.eulerAngles.z, 1);
		Assert.Equal(rpm / 3000, scene.car.engineSFX.pitch, 3);
		while (Rpm(scene) <= 7000) {
			scene.Step("Vertical=1");
		}
		Assert.Equal(Color.yellow, scene.car.rpmUI.color);
	}

	// Time, Last and Best as timeUI reads them
	static float[] Times(Scene scene) => scene.car.timeUI.text.Split('\n').Select(line => MathF.Round(float.Parse(line.Split(' ')[1]), 2)).ToArray();

	[Fact]
	public void LapTimer() {
		Scene scene = Run("enter=Start frames=100", "enter=Checkpoint frames=100", "enter=Start frames=25");
		// A Start without a Checkpoint only restarts the clock
		scene.Step("enter=Start frames=24");
		Assert.Equal(new[] { 0.48f, 4, 4 }, Times(scene));
		scene.Step("enter=Checkpoint frames=26");
		// A faster lap is the best, a slower one is not
		scene.Step("enter=Start");
		scene.Step("enter=Checkpoint frames=99");
		scene.Step("enter=Start");
		Assert.Equal(new[] { 0.02f, 2, 1 }, Times(scene));
	}

	[Fact]
	public void DrivenWheels() {
		// Both names start with "set", so they are broadcast to the HUD's methods instead of
		// becoming axes.
		Assert.Equal(new float[] { 0, 450, 0, 450 }, Torques(Run("setWheelStateRL=false setWheelStateFR=true Vertical=1")));
	}

	[Fact]
	public void Wheels() {
		Scene scene = Run("frames=2 Vertical=1 Horizontal=1");
		WheelControl front = scene.wheels[2], rear = scene.wheels[0];
		Assert.Equal(front.transform.position, front.wheelModel.position);
		Assert.Equal(30, front.wheelModel.rotation.eulerAngles.y);
		// Forward slip 0.45 on the driven rear wheels, sideways slip of 30 degrees on the steered front ones
		Assert.Equal(45, rear.wheelSpray.emission.rateOverTime, 3);
		Assert.Equal(0.225f, rear.skidSound.volume, 3);
		// A 30 degree steer gives a sideways slip of PI / 6 radians.
		Assert.Equal(MathF.PI / 6 * 100, front.wheelSpray.emission.rateOverTime, 3);
		scene.Step("");
		// An empty line clears every axis, so no torque or steering is left.
		Assert.All(scene.wheels, w => Assert.Equal(0, w.wheelSpray.emission.rateOverTime + w.skidSound.volume));
	}

	[Fact]
	public void ChaseCamera() {
		Scene scene = Run("frames=10 Vertical=1");
		Assert.True(scene.camera.localPosition.z > -5.99);
		scene.Step("frames=10 Mouse_ScrollWheel=0.01");
		scene.Step("frames=200");
		Assert.Equal(-5, scene.camera.localPosition.z, 2);
	}

	[Fact]
	public void MouseLook() {
		Scene scene = Run("Mouse_X=5 Mouse_Y=5");
		Assert.Equal(Vector3.zero, scene.camera.localRotation.eulerAngles);
		scene.Step("frames=10 Mouse1 Mouse_X=1 Mouse_Y=5");
		Assert.Equal(new Vector3(-80, 60, 0), scene.camera.localRotation.eulerAngles);
	}

	[Fact]
	public void GraphicsSettings() {
		// Both names end in "distance" and are broadcast; QualitySettings is per thread, so this
		// test reads the level the scene set on its own thread.
		Scene scene = Run("treedistance=300 billdistance=120 setGraphics=2.6");
		Assert.Equal((300, 120, 3), (scene.ground.treeDistance, scene.ground.treeBillboardDistance, QualitySettings.GetQualityLevel()));
	}
}
