// Stand-in for the Unity engine's player loop: what the host program (example/) and the tests drive in Unity's place.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Empties the scene and sets the clock back, as a fresh start of the player does.</summary>
		public static void Reset()
		{
			GameObject.SceneRoots.Clear();
			Time.time = 0;
			Input.keysUp.Clear();
		}

		/// <summary>One frame: time moves on, Update runs on every active component, key releases are forgotten.</summary>
		public static void Frame(float seconds)
		{
			Time.time += seconds;
			foreach (Component c in ActiveComponents())
				Object.Invoke(c, "Update", new object[0]);
			Input.keysUp.Clear();
		}

		/// <summary>Time passes in frames of at most one second.</summary>
		public static void Wait(float seconds)
		{
			while (seconds > 0)
			{
				float step = seconds > 1 ? 1 : seconds;
				Frame(step);
				seconds -= step;
			}
		}

		public static void KeyUp(KeyCode key)
		{
			Input.keysUp.Add(key);
			Frame(0);
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (Component c in ActiveComponents())
				Object.Invoke(c, "OnApplicationPause", new object[] { paused });
		}

		private static List<Component> ActiveComponents()
		{
			List<Component> found = new List<Component>();
			foreach (GameObject root in GameObject.SceneRoots.ToArray())
				found.AddRange(root.GetComponentsInChildren<Component>(false));
			return found;
		}
	}
}
