using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts on an empty engine with fresh PlayerPrefs in a temporary file.
public abstract class EngineTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();

	protected EngineTest()
	{
		Runtime.Reset();
		Runtime.Out = log;
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	}

	public void Dispose()
	{
		Runtime.Reset();
		File.Delete(PlayerPrefs.FilePath);
	}

	protected static void Frames(float seconds) { Runtime.Run(seconds, Host.FrameTime); }
}
