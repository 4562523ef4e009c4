using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts a clean engine with its own save folder; the engine is one per process, so
/// tests run one at a time.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string SaveDir = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));

	protected EngineTest ()
	{
		Restart ();
	}

	/// <summary>The next start of the program on the same device: objects gone, files kept.</summary>
	protected void Restart ()
	{
		EngineHost.Reset ();
		Application.SetPersistentDataPath (SaveDir);
	}

	public virtual void Dispose ()
	{
		EngineHost.Reset ();
		try { Directory.Delete (SaveDir, true); } catch (IOException) { }
	}
}
