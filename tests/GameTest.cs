// Runs the game through the host's scene as a player does: a save file of its own, the stand-in server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static string server;
	readonly string dir = Directory.CreateTempSubdirectory("game-test").FullName;
	protected Game game;

	protected static string Server
	{
		get
		{
			if (server == null)
				server = StandInServer.Start(FreePort());
			return server;
		}
	}

	/// <summary>A loopback port that nothing listens on.</summary>
	protected static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	protected static string Loc(string key) { return GoogleDocsLocalization.Instance.Get(key); }

	protected string SaveFile { get { return Path.Combine(dir, "save.json"); } }

	/// <summary>A player past the first-start tutorial and intro, plus the given stored values.</summary>
	protected void Veteran(params (string key, object value)[] values)
	{
		Save(new[] { ("key_tutorial", (object)4), ("key_tutorial_flag_3", true), ("key_tutorial_flag_24", true) }.Concat(values).ToArray());
	}

	/// <summary>A veteran who has already claimed today's attendance (so no board opens), plus values.</summary>
	protected void Claimed(params (string key, object value)[] values)
	{
		Veteran(values);
		Save(("key_bonus_last_date", 29991231));
	}

	/// <summary>Writes the save file the game reads at its start (every value stored as invariant text).</summary>
	protected void Save(params (string key, object value)[] values)
	{
		var data = File.Exists(SaveFile) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(SaveFile)) : new Dictionary<string, string>();
		foreach (var (key, value) in values)
			data[key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		File.WriteAllText(SaveFile, JsonConvert.SerializeObject(data));
	}

	protected Game Start(string push = null)
	{
		game = Game.Start(new Settings { TimeServer = Server, GameServer = Server, SaveFile = SaveFile, Push = push });
		return game;
	}

	protected void Restart()
	{
		game.Quit();
		Start();
	}

	protected void Click(string path) { Assert.True(game.Click(path), path); }
	protected void Wait(float seconds) { game.Wait(seconds); }
	protected string Screen(string path = null) { return game.Screen(path); }
	protected string Text(string path) { return Player.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
	protected bool Active(string path) { var go = Player.Find(path); return go != null && go.activeInHierarchy; }

	protected void Tap(int times)
	{
		for (int i = 0; i < times; i++)
			Click("Canvas/GamePanel/btnTouch");
	}

	public void Dispose()
	{
		game?.Quit();
		Directory.Delete(dir, true);
	}
}
