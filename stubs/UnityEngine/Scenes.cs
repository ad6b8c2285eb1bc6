// Stand-in for the Unity engine's scene manager and analytics service (not Unity's code): host-registered scene builders, analytics to the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>Scenes are builders the host registers by name; loading destroys every root not kept by
	/// DontDestroyOnLoad and runs the builder.</summary>
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		internal static string s_Active = "";

		public static void Register(string _name, Action _build)
		{
			s_Builders[_name] = _build;
		}

		public static Scene GetActiveScene() { return new Scene { name = s_Active }; }

		public static void LoadScene(string _name)
		{
			foreach (GameObject go in Engine.AllObjects.ToList())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) Engine.DestroyNow(go);
			s_Active = _name;
			Engine.Log("Scene " + _name);
			if (s_Builders.TryGetValue(_name, out Action build)) Engine.Guard(build);
			else Debug.Log("Error: Scene '" + _name + "' is not registered");
		}

		/// <summary>The scene is built at the start of the next frame; the operation is then done.</summary>
		public static AsyncOperation LoadSceneAsync(string _name)
		{
			var op = new AsyncOperation();
			Engine.NextFrame(() => { LoadScene(_name); op.Finish(); });
			return op;
		}
	}
}

namespace UnityEngine.Analytics
{
	/// <summary>Writes each event to the log as "Analytics name {key=value, ...}".</summary>
	public static class Analytics
	{
		public static void CustomEvent(string _name, IDictionary<string, object> _data)
		{
			string body = _data == null ? "" : string.Join(", ", _data.Select(p => p.Key + "=" + p.Value));
			Engine.Log("Analytics " + _name + " {" + body + "}");
		}
		public static void FlushEvents() { Engine.Log("Analytics flush"); }
	}
}
