// A plain stand-in for the Unity engine: what the scripts use, and what the example needs to build a scene.
// Input, time and quality are kept a thread: one scene a thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute {}
	public class HideInInspector : Attribute {}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero => new();
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public float magnitude => MathF.Sqrt(Dot(this, this));
		// Closes the gap to target exponentially, by about two thirds each smoothTime
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			Vector3 next = smoothTime > 0 ? current + (target - current) * (1 - MathF.Exp(-Time.deltaTime / smoothTime)) : target;
			currentVelocity = (next - current) * (1 / Time.deltaTime);
			return next;
		}
		public override string ToString() => $"({x}, {y}, {z})";
	}

	// A rotation, held as its Euler angles in degrees
	public record struct Quaternion(Vector3 eulerAngles) {
		public static Quaternion Euler(float x, float y, float z) => new(new(x, y, z));
	}

	// The colours the scripts name
	public enum Color { white, yellow, red }

	public static class Mathf {
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Round(float f) => MathF.Round(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static float Max(float a, float b) => a > b ? a : b;
		public static float Abs(float f) => MathF.Abs(f);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
		public static float InverseLerp(float a, float b, float value) => a == b ? 0 : Clamp((value - a) / (b - a), 0, 1);
	}

	// Axes and buttons by name, the mouse's as Mouse0, Mouse1...; a button reads 1 while down
	public static class Input {
		[ThreadStatic] public static Dictionary<string, float> axes;
		/// <summary>
		/// An axis that is not set reads 0 here; Unity throws for an axis not defined in its input
		/// settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButtonDown(string buttonName) => axes.ContainsKey(buttonName);
		public static bool GetMouseButton(int button) => axes.ContainsKey("Mouse" + button);
	}

	public static class Time {
		[ThreadStatic] public static float time, deltaTime;
	}

	public static class QualitySettings {
		[ThreadStatic] static int level;
		public static void SetQualityLevel(int index) => level = index;
		public static int GetQualityLevel() => level;
	}

	public class GameObject {
		/// <summary>
		/// A new object's tag is null here, where Unity's is Untagged.
		/// </summary>
		public string tag;
		public Transform transform;
		List<Component> components = new();
		public GameObject(Transform parent = null) {
			transform = AddComponent<Transform>();
			transform.parent = parent;
			parent?.children.Add(transform);
		}
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		// Its own components, then those below it, in hierarchy order
		public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
		// Its own first, then its parents'
		public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
		// Calls the method of that name on every component of this object and of those below it
		public void BroadcastMessage(string methodName, object parameter = null) {
			foreach (Component component in GetComponentsInChildren<Component>()) {
				component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, parameter == null ? null : new[] { parameter }, null);
			}
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class MonoBehaviour : Component {}

	public class Transform : Component {
		public Transform parent;
		public List<Transform> children = new();
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		// Parents are moved here but never turned: rotations are not composed
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = new Quaternion(value); }
		// The z axis turned by the yaw
		public Vector3 forward => new(MathF.Sin(eulerAngles.y * MathF.PI / 180), 0, MathF.Cos(eulerAngles.y * MathF.PI / 180));
	}

	public class Rigidbody : Component { public Vector3 velocity, centerOfMass; }

	public class Collider : Component {}

	public struct WheelHit { public float forwardSlip, sidewaysSlip; }

	public class WheelCollider : Collider {
		public float rpm, motorTorque, brakeTorque, steerAngle;
		public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
			pos = transform.position;
			quat = Quaternion.Euler(0, steerAngle, 0);
		}
		// The tyre slips forward with the motor's torque, and sideways by the steer angle while it rolls
		public bool GetGroundHit(out WheelHit hit) {
			hit = new WheelHit { forwardSlip = motorTorque / 1000, sidewaysSlip = rpm == 0 ? 0 : steerAngle * MathF.PI / 180 };
			// Always true here; Unity returns false while the wheel is off the ground.
			return true;
		}
	}

	public class ParticleSystem : Component {
		public EmissionModule emission = new();
		public ForceOverLifetimeModule forceOverLifetime = new();
		public class EmissionModule { public float rateOverTime; }
		public class ForceOverLifetimeModule { public float x, z; }
	}

	public class AudioSource : Component { public float pitch = 1, volume = 1; }
	public class Terrain : Component { public float treeDistance, treeBillboardDistance; }
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; public Color color; }
	public class Image : Component {}
}
