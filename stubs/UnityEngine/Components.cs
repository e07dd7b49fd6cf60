// Stand-in for Unity's built-in components: physics boxes and raycasts, camera, light, audio, animator,
// navigation agent, UI and events, and the Unity Ads service. Not Unity: only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An axis-aligned box at the object's position plus center.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Bounds bounds => new Bounds (transform.position + center, size);
	}

	public class BoxCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast (ray.origin, ray.direction, out hitInfo, maxDistance);

		/// <summary>The nearest solid box within the distance; triggers and boxes holding the origin are left out.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			direction = direction.normalized;
			foreach (var c in Engine.Live<Collider> ().Where (c => !c.isTrigger && !c.bounds.Contains (origin)))
			{
				Bounds b = c.bounds;
				float near = 0, far = hitInfo.collider != null ? hitInfo.distance : maxDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Mathf.Abs (direction [i]) < 1e-6f)
					{
						if (origin [i] < b.min [i] || origin [i] > b.max [i])
							near = far + 1;
						continue;
					}
					float t1 = (b.min [i] - origin [i]) / direction [i], t2 = (b.max [i] - origin [i]) / direction [i];
					near = Mathf.Max (near, Mathf.Min (t1, t2));
					far = Mathf.Min (far, Mathf.Max (t1, t2));
				}
				if (near <= far)
					hitInfo = new RaycastHit { collider = c, point = origin + direction * near, distance = near };
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public int pixelWidth = 1920;
		public int pixelHeight = 1080;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main => Engine.Live<Camera> ().FirstOrDefault (c => c.enabled && c.CompareTag ("MainCamera"));

		float aspect => (float)pixelWidth / pixelHeight;

		public Ray ViewportPointToRay (Vector3 p)
		{
			float t = MathF.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			return new Ray (transform.position, transform.rotation * new Vector3 ((p.x - 0.5f) * 2 * t * aspect, (p.y - 0.5f) * 2 * t, 1));
		}

		/// <summary>As an orthographic camera: z is the distance along the view.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 p) => transform.position + transform.rotation * new Vector3 (
			(p.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect, (p.y / pixelHeight - 0.5f) * 2 * orthographicSize, p.z);
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play ()
		{
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Sprite : Object
	{
	}

	public class MeshRenderer : Component
	{
		/// <summary>Set by the scene.</summary>
		public Bounds bounds;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}

	/// <summary>
	/// Plays no clips: once a state is played or triggered, the animation event named eventName (set by the scene) is sent
	/// to the object at the end of every clipLength seconds of scaled time, as a looping clip with an event at its end.
	/// </summary>
	public class Animator : Behaviour
	{
		public string eventName;
		public float clipLength = 1f;
		public float playbackTime;
		public string state;
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		float clock = -1;

		public void Play (string stateName)
		{
			state = stateName;
			clock = 0;
		}

		public void SetTrigger (string name) => Play (name);

		public void SetBool (string name, bool value) => bools [name] = value;

		public bool GetBool (string name) => bools.TryGetValue (name, out var v) && v;

		internal override void Tick ()
		{
			if (clock < 0 || eventName == null)
				return;
			clock += Time.deltaTime;
			if (clock >= clipLength)
			{
				clock -= clipLength;
				SendMessage (eventName);
			}
		}
	}
}

namespace UnityEngine.AI
{
	/// <summary>Moves its object straight toward destination on the ground plane at speed, facing the way it goes.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool path;

		public Vector3 destination
		{
			get => target;
			set
			{
				target = value;
				path = true;
			}
		}

		public float remainingDistance => Vector3.Distance (transform.position, new Vector3 (target.x, transform.position.y, target.z));

		public bool hasPath => path && remainingDistance > 0.1f;

		internal override void Tick ()
		{
			if (!hasPath)
				return;
			var way = new Vector3 (target.x, transform.position.y, target.z) - transform.position;
			transform.rotation = Quaternion.LookRotation (way);
			transform.position += way.normalized * Mathf.Min (speed * Time.deltaTime, way.magnitude);
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		/// <summary>True where a box surface lies within maxDistance straight below or above the point.</summary>
		public static bool SamplePosition (Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = default;
			if (!Physics.Raycast (sourcePosition, Vector3.down, out var h, maxDistance) && !Physics.Raycast (sourcePosition, Vector3.up, out h, maxDistance))
				return false;
			hit.position = h.point;
			return true;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction> ();

		public void AddListener (UnityAction call) => calls.Add (call);

		public void Invoke () => calls.ToList ().ForEach (c => c ());
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1f;
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>The ad service's plain stand-in: an ad is always ready, and showing one prints its placement and finishes at once.</summary>
	public static class Advertisement
	{
		public static bool IsReady (string placementId) => true;

		public static void Show (string placementId) => Console.WriteLine ("Ad shown: " + placementId);
	}
}
