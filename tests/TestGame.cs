using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: a fresh scene, Main, then the example state (changed by the test) as the login reply.
/// </summary>
public static class TestGame
{
	public static JsonObject State()
	{
		return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "player.json"))).AsObject();
	}

	public static void Start(JsonObject state = null)
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
		Engine.Reset();
		GameServer.Requests.Clear();
		EtceteraManage.notifyData[0] = 0;
		new GameObject("Main").AddComponent<Main>();
		Main.NetManage.RcvLogin((state ?? State()).ToJsonString());
	}

	public static List<string> RequestIds()
	{
		return GameServer.Requests.ConvertAll(r => r.Id);
	}

	public static GameServer.Request Request(string id)
	{
		return GameServer.Requests.FindLast(r => r.Id == id);
	}

	public static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active object " + name);
		go.SendMessage("OnClick");
	}

	public static string Text(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active object " + name);
		return go.GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Everything the game prints while the action runs.
	/// </summary>
	public static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter capture = new StringWriter();
		Console.SetOut(capture);
		try { action(); }
		finally { Console.SetOut(old); }
		return capture.ToString();
	}
}
