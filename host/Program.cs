// The start: does Unity's part for the game's scripts (scenes, frame loop, input from stdin).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Quanenex.Host
{
	public static class Program
	{
		public static int Main(string[] _args)
		{
			HostOptions _options;
			try
			{
				_options = HostOptions.Parse(_args);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				return 2;
			}

			Scenes.Start(_options);

			CommandRunner _runner = new CommandRunner();
			string _line;
			while (!_runner.QuitRequested && !Engine.QuitRequested && (_line = Console.ReadLine()) != null)
			{
				string _out = _runner.Run(_line);
				if (_out.Length > 0)
				{
					Console.WriteLine(_out);
				}
			}
			return 0;
		}
	}
}
