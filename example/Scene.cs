// Does the engine's part: builds the scene as the game's would, reads the player's input a line a step,
// runs the frames and prints what the player sees and hears.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene {
	public GameObject root = new GameObject();
	public CarControl car;
	public Rigidbody body;
	public WheelControl[] wheels;
	public Transform camera;
	public Terrain ground;
	const float mass = 1000f, radius = 0.5f;

	public Scene() {
		Time.time = 0;
		Time.deltaTime = 0.02f;
		GameObject carObject = new GameObject(root.transform);
		body = carObject.AddComponent<Rigidbody>();
		car = carObject.AddComponent<CarControl>();
		car.gears = new float[] { 30, 20, 14, 10 };
		car.engineTorque = new float[] { 300, 400, 450, 500, 500, 480, 450, 400, 300 };
		car.rpmUI = carObject.AddComponent<Text>();
		car.speedUI = carObject.AddComponent<Text>();
		car.timeUI = carObject.AddComponent<Text>();
		car.pivot = new GameObject(carObject.transform).AddComponent<Image>();
		car.engineSFX = carObject.AddComponent<AudioSource>();
		// RL, RR, FL, FR: the rear ones driven, the front ones steered
		for (int i = 0; i < 4; i++) {
			GameObject wheelObject = new GameObject(carObject.transform);
			wheelObject.transform.localPosition = new Vector3(i % 2 - 0.5f, 0, i / 2 * 2 - 1);
			wheelObject.AddComponent<WheelCollider>();
			WheelControl wheel = wheelObject.AddComponent<WheelControl>();
			wheel.steerable = i >= 2;
			wheel.motorized = i < 2;
			wheel.wheelModel = new GameObject(wheelObject.transform).transform;
			wheel.wheelModel.gameObject.AddComponent<AudioSource>();
			wheel.wheelSpray = wheelObject.AddComponent<ParticleSystem>();
		}
		camera = new GameObject(carObject.transform).transform;
		camera.localPosition = new Vector3(0, 2, -6);
		// smoothTime is a non-public field, so it is set by reflection before the Awake and Start
		// broadcasts below.
		typeof(CameraMover).GetField("smoothTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(camera.gameObject.AddComponent<CameraMover>(), 0.3f);
		camera.gameObject.AddComponent<MouseLook>();
		GameObject settings = new GameObject(root.transform);
		ground = settings.AddComponent<Terrain>();
		settings.AddComponent<Graphics>().ground = ground;
		// Every Awake runs before any Start, and only after all components exist, since a
		// broadcast reaches only the components present.
		root.BroadcastMessage("Awake");
		root.BroadcastMessage("Start");
		// Hierarchy order keeps the wheels at 0 to 3 as RL, RR, FL, FR; the tests index them so.
		wheels = car.GetComponentsInChildren<WheelControl>();
	}

	// A line's words hold for frames=N frames; the shift buttons are pressed in the first
	public void Step(string line) {
		int frames = 1;
		// A fresh map each line, so nothing held on one line carries into the next.
		Input.axes = new Dictionary<string, float>();
		foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			// Words are split on spaces, so an underscore stands for a space: Shift_Up names the
			// "Shift Up" button.
			string[] pair = word.Replace('_', ' ').Split('=');
			string name = pair[0], value = pair.Length > 1 ? pair[1] : "";
			if (name == "frames") {
				frames = int.Parse(value);
			} else if (name == "enter") {
				// The car drives through a trigger with that tag
				GameObject trigger = new GameObject();
				trigger.tag = value;
				car.gameObject.BroadcastMessage("OnTriggerEnter", trigger.AddComponent<Collider>());
			} else if (name.StartsWith("set") || name.EndsWith("distance")) {
				// A toggle or slider of the HUD calls its method as its UI event would
				root.BroadcastMessage(name, bool.TryParse(value, out bool state) ? state : float.Parse(value));
			} else {
				// A bare word is a button held down, read as 1.
				Input.axes[name] = value == "" ? 1 : float.Parse(value);
			}
		}
		for (int i = 0; i < frames; i++) {
			// Time moves before Update so the scripts see this frame's time.
			Time.time += Time.deltaTime;
			root.BroadcastMessage("Update");
			Physics();
			root.BroadcastMessage("LateUpdate");
			// GetButtonDown here is true while the key is present, so removing it after the first
			// frame makes a line press it once.
			Input.axes.Remove("Shift Up");
			Input.axes.Remove("Shift Down");
		}
	}

	// The car rolls along its forward axis, driven by the wheels' motor torques and held by their brakes
	void Physics() {
		Vector3 forward = body.transform.forward;
		// Torque over radius is force, over mass is acceleration, times the frame is the speed
		// gained: 900 N m in all gives 900 x 0.02 / 0.5 / 1000 = 0.036 m/s.
		float perTorque = Time.deltaTime / radius / mass;
		float speed = Vector3.Dot(forward, body.velocity) + wheels.Sum(w => w.WheelCollider.motorTorque) * perTorque;
		float slowing = wheels.Sum(w => w.WheelCollider.brakeTorque) * perTorque;
		// A brake stops the car, it never drives it backwards
		speed = Mathf.Abs(speed) <= slowing ? 0 : speed - Mathf.Sign(speed) * slowing;
		body.velocity = forward * speed;
		body.transform.position += body.velocity * Time.deltaTime;
		foreach (WheelControl wheel in wheels) {
			// The circumference is π m, so 10 m/s turns the wheels at about 191 RPM.
			wheel.WheelCollider.rpm = speed / (2 * MathF.PI * radius) * 60;
		}
	}

	static void Main() {
		Scene scene = new Scene();
		for (string line; (line = Console.ReadLine()) != null;) {
			scene.Step(line);
			scene.Show();
		}
	}

	// What the player sees and hears
	void Show() {
		string shown = $"{car.rpmUI.text} {car.rpmUI.color} | {car.speedUI.text} | {car.timeUI.text.Replace('\n', ' ')} | needle {car.pivot.transform.eulerAngles.z} | pitch {car.engineSFX.pitch}";
		foreach (WheelControl w in wheels) {
			WheelCollider c = w.WheelCollider;
			shown += $"\n  wheel steer {c.steerAngle} motor {c.motorTorque} brake {c.brakeTorque} model {w.wheelModel.rotation.eulerAngles.y} smoke {w.wheelSpray.emission.rateOverTime} skid {w.skidSound.volume}";
		}
		Console.WriteLine(shown + $"\n  camera {camera.localPosition} {camera.localRotation.eulerAngles} | trees {ground.treeDistance} billboards {ground.treeBillboardDistance} quality {QualitySettings.GetQualityLevel()}");
	}
}
