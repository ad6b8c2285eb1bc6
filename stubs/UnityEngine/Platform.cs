// Stand-in for the Unity engine's platform services (not Unity's code): application, screen, input, remote settings, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		static string s_DataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
		/// <summary>Settable by the host; the directory is created when read.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(s_DataPath); return s_DataPath; }
			set { s_DataPath = value; }
		}
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static void OpenURL(string _url) { Engine.Log("OpenURL " + _url); }
		public static void Quit() { Engine.Log("Quit"); Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input set by the host: SetTouch queues a touch (phase Began) that is seen during the next frame only.</summary>
	public static class Input
	{
		static readonly List<Touch> s_Queued = new List<Touch>();
		static readonly List<Touch> s_Touches = new List<Touch>();
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int _index) { return s_Touches[_index]; }

		public static void SetTouch(Vector2 _screenPos)
		{
			s_Queued.Add(new Touch { fingerId = s_Queued.Count, position = _screenPos, phase = TouchPhase.Began });
		}
		internal static void BeginFrame()
		{
			if (s_Queued.Count == 0) return;
			s_Touches.AddRange(s_Queued);
			s_Queued.Clear();
			mousePosition = s_Touches[0].position;
		}
		internal static void EndFrame() { s_Touches.Clear(); }
	}

	/// <summary>Remote settings read from a key=value file whose path the host sets (missing key: "" or 0).</summary>
	public static class RemoteSettings
	{
		public static string FilePath;
		static Dictionary<string, string> Read()
		{
			var d = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath)) return d;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int i = line.IndexOf('=');
				if (i > 0) d[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
			return d;
		}
		public static string GetString(string _key) { return Read().TryGetValue(_key, out string v) ? v : ""; }
		public static int GetInt(string _key) { return int.TryParse(GetString(_key), out int i) ? i : 0; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string _name, string _value) { m_Fields.Add(new KeyValuePair<string, string>(_name, _value ?? "")); }
	}

	/// <summary>HTTP GET (or POST of a form) through HttpClient; file:// reads the file. A coroutine that yields it
	/// waits (blocking, at most TimeoutSeconds) for the answer at its next resume.</summary>
	public class WWW : CustomYieldInstruction
	{
		const float TimeoutSeconds = 10f;
		/// <summary>A setting: host name -> "host:port" it is sent to instead (points a server the code names at this machine).</summary>
		public static readonly Dictionary<string, string> Redirects = new Dictionary<string, string>();
		static readonly HttpClient s_Http = new HttpClient();
		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string _url) : this(_url, null) { }
		public WWW(string _url, WWWForm _form)
		{
			m_Task = Task.CompletedTask;
			if (string.IsNullOrWhiteSpace(_url))
			{
				m_Error = "Malformed URL";
				return;
			}
			if (_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try { m_Bytes = File.ReadAllBytes(new Uri(_url).LocalPath); }
				catch (Exception ex) { m_Error = ex.Message; }
				return;
			}
			var uri = new UriBuilder(_url);
			string to;
			if (Redirects.TryGetValue(uri.Host, out to)) _url = uri.Scheme + "://" + to + uri.Path + uri.Query;
			m_Task = Fetch(_url, _form);
		}

		async Task Fetch(string _url, WWWForm _form)
		{
			try
			{
				using (var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(TimeoutSeconds)))
				{
					HttpResponseMessage r = _form == null
						? await s_Http.GetAsync(_url, cts.Token).ConfigureAwait(false)
						: await s_Http.PostAsync(_url, new FormUrlEncodedContent(_form.m_Fields), cts.Token).ConfigureAwait(false);
					m_Bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception ex) { m_Error = ex is TaskCanceledException ? "Request timeout" : ex.Message; m_Bytes = m_Bytes ?? new byte[0]; }
		}

		void Wait() { try { m_Task.Wait(TimeSpan.FromSeconds(TimeoutSeconds + 1)); } catch (Exception) { } }

		public override bool keepWaiting { get { Wait(); return false; } }
		public string error { get { Wait(); return m_Error; } }
		public byte[] bytes { get { Wait(); return m_Bytes ?? new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}
	}

}
