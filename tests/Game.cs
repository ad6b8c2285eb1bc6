// Test fixture: a fresh engine and save folder, the host's scenes, its command console and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quanenex.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Quanenex.Tests
{
	/// <summary>
	/// One game per test: <c>using var g = new Game();</c> then <c>g.Start()</c> (first start, no save) or
	/// <c>g.ToMenu(d => ...)</c> (a save made by a first start, edited, then a restart to "UI").
	/// </summary>
	public sealed class Game : IDisposable
	{
		public readonly HostOptions Options;
		public readonly CommandRunner Cmd = new CommandRunner();
		/// <summary>Every Engine.Log line since the last ClearLog (Debug.Log, sounds, analytics, scenes, URLs…).</summary>
		public readonly List<string> Log = new List<string>();
		public string SaveFolder { get { return Options.SaveFolder; } }

		public Game(bool _offline = false, BuildType _build = BuildType.International)
		{
			string _dir = Path.Combine(Path.GetTempPath(), "quanenex-test-" + Guid.NewGuid().ToString("N"));
			Options = new HostOptions { SaveFolder = _dir, Offline = _offline, Build = _build, Seed = 1, SplashSeconds = 0.1f };
			Engine.Log = s => Log.Add(s);
		}

		/// <summary>Fresh engine, the host's scenes, "Splash" (as the program starts).</summary>
		public Game Start()
		{
			Scenes.Start(Options);
			return this;
		}

		/// <summary>Steps frames until the scene is active (at most _seconds of game time); true when reached.</summary>
		public bool RunTo(string _scene, float _seconds = 10f)
		{
			for (int i = 0; i < _seconds * 30 && Scene != _scene; i++)
			{
				Engine.Frame();
			}
			Engine.Step(0.2f);
			return Scene == _scene;
		}

		/// <summary>
		/// A save made by the game's own first start (Tutorial), named "Tester", edited by _edit, saved,
		/// then a restart that goes through Splash to "UI". The log is cleared at the end.
		/// </summary>
		public Game ToMenu(Action<SaveData> _edit = null)
		{
			Start();
			if (!RunTo("Tutorial"))
			{
				throw new InvalidOperationException("first start did not reach Tutorial: " + Scene);
			}
			Data.PVPData.UserName = "Tester";
			_edit?.Invoke(Data);
			GlobalManager.Instance.m_Data.SaveGameData();
			return Restart();
		}

		/// <summary>Quits to a fresh engine with the same save folder, runs to "UI"; clears the log.</summary>
		public Game Restart()
		{
			Start();
			if (!RunTo("UI"))
			{
				throw new InvalidOperationException("restart did not reach UI: " + Scene);
			}
			ClearLog();
			return this;
		}

		/// <summary>Runs console lines (click/tap/drag/type/toggle/touch/wait); returns their joined output.</summary>
		public string Run(params string[] _lines)
		{
			return string.Join("\n", _lines.Select(l => Cmd.Run(l)).Where(o => o.Length > 0));
		}

		public void Wait(float _seconds) { Engine.Step(_seconds); }
		public string Screen() { return CommandRunner.Screen(); }
		public string Scene { get { return SceneManager.GetActiveScene().name; } }
		/// <summary>The text of the first active Text matching the path, or null.</summary>
		public string Text(string _path) { return CommandRunner.Find<Text>(_path, true)?.text; }
		public bool Active(string _path) { return CommandRunner.Hierarchy().Any(o => o.activeInHierarchy && CommandRunner.Matches(o, _path)); }
		public static SaveData Data { get { return GlobalManager.Instance.m_Data.SaveData; } }
		public static long Coins { get { return Data.Coins.DisplayLong; } }
		public static long Gems { get { return Data.Gems.DisplayLong; } }
		/// <summary>The save as written on disk (read by the game's own loader after a restart, or directly here).</summary>
		public SaveData DiskSave()
		{
			using FileStream f = File.OpenRead(Path.Combine(SaveFolder, "SaveData.dat"));
			return (SaveData)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(f);
		}
		public bool Logged(string _part) { return Log.Any(l => l.Contains(_part)); }
		public void ClearLog() { Log.Clear(); }
		public string Errors { get { return string.Join("\n", Engine.Errors.Select(e => e.ToString())); } }

		public void Dispose()
		{
			Engine.Reset();
			Engine.Log = Console.WriteLine;
			try { Directory.Delete(Options.SaveFolder, true); } catch (Exception) { }
		}
	}
}
