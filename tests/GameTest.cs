using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity games do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from fresh engine and game statics, with saves and prefs in a folder of its own.
/// </summary>
public abstract class GameTest
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "adventure-tests", Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataDir);
		Engine.ResetStatics(typeof(M).Assembly, typeof(Steamworks.SteamUserStats).Assembly);
		Console.SetOut(log);
	}

	/// <summary>
	/// The first start through the example's rooms, ending settled in the hall.
	/// </summary>
	protected static void StartGame()
	{
		Play.StartGame();
	}

	/// <summary>
	/// Queues a script command and runs frames until the queue is empty.
	/// </summary>
	protected static void Run(string command, object a1 = null, object a2 = null, object a3 = null, object a4 = null)
	{
		M.QAdd(command, a1, a2, a3, a4);
		Play.Until(() => M.q.Count == 0);
		Play.Frames(2);
	}

	protected static Actor Player => M.player;
}
