// Host settings: what Unity's player settings and the device would give the game.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Quanenex.Host
{
	/// <summary>
	/// Options: --save DIR, --offline, --server URL, --remote FILE, --build NAME, --seed N, --splash SECONDS.
	/// </summary>
	public class HostOptions
	{
		public string SaveFolder;
		public bool Offline;
		/// <summary>The game server stand-in (RedeemManager gets its /jurway/services.php; profile pictures come from it too).</summary>
		public string ServerUrl = "http://127.0.0.1:8080";
		public string RemoteFile = Path.Combine(AppContext.BaseDirectory, "remote.txt");
		public BuildType Build = BuildType.International;
		public int? Seed;
		public float SplashSeconds = 2f;

		public string ServicesUrl { get { return ServerUrl.TrimEnd('/') + "/jurway/services.php"; } }

		public static HostOptions Parse(string[] _args)
		{
			HostOptions o = new HostOptions();
			for (int i = 0; i < _args.Length; i++)
			{
				string _next = i + 1 < _args.Length ? _args[i + 1] : null;
				switch (_args[i])
				{
					case "--offline": o.Offline = true; break;
					case "--save": o.SaveFolder = _next; i++; break;
					case "--server": o.ServerUrl = _next; i++; break;
					case "--remote": o.RemoteFile = _next; i++; break;
					case "--build": o.Build = (BuildType)Enum.Parse(typeof(BuildType), _next, true); i++; break;
					case "--seed": o.Seed = int.Parse(_next); i++; break;
					case "--splash": o.SplashSeconds = float.Parse(_next, System.Globalization.CultureInfo.InvariantCulture); i++; break;
					default: throw new ArgumentException("unknown option " + _args[i] + " (options: --save DIR, --offline, --server URL, --remote FILE, --build NAME, --seed N, --splash SECONDS)");
				}
			}
			return o;
		}

		/// <summary>Sets the device side: save folder, network, remote settings, random seed.</summary>
		public void Apply()
		{
			SaveFolder = Path.GetFullPath(SaveFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quanenex", "save"));
			Application.persistentDataPath = SaveFolder;
			Application.internetReachability = Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			RemoteSettings.FilePath = ResolveRemote(RemoteFile, Application.persistentDataPath);
			// Profilephoto names the game server's and Facebook's picture hosts inline: both are sent to --server instead.
			WWW.Redirects["game1.gameserver.example"] = new Uri(ServerUrl).Authority;
			WWW.Redirects["graph.facebook.com"] = new Uri(ServerUrl).Authority;
			if (Seed.HasValue)
			{
				UnityEngine.Random.InitState(Seed.Value);
			}
		}

		/// <summary>
		/// "file:NAME" values in the remote settings name files beside it; they are written out as
		/// absolute file:// URLs in a copy the game reads, kept in the save folder.
		/// </summary>
		static string ResolveRemote(string _file, string _saveFolder)
		{
			if (string.IsNullOrEmpty(_file) || !File.Exists(_file))
			{
				return _file;
			}
			string _dir = Path.GetDirectoryName(Path.GetFullPath(_file));
			string[] _lines = File.ReadAllLines(_file);
			if (!_lines.Any(l => l.Contains("=file:") && !l.Contains("=file://")))
			{
				return _file;
			}
			string[] _resolved = _lines.Select(l => l.Contains("=file:") && !l.Contains("=file://")
				? l.Substring(0, l.IndexOf('=') + 1) + new Uri(Path.Combine(_dir, l.Substring(l.IndexOf("=file:") + 6))).AbsoluteUri : l).ToArray();
			string _copy = Path.Combine(_saveFolder, "remote.txt");
			File.WriteAllLines(_copy, _resolved);
			return _copy;
		}
	}
}
