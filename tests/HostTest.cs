using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with the level state reset, and builds its scene in code.
/// </summary>
public abstract class HostTest
{
	protected HostTest()
	{
		EngineHost.Reset();
		StaticVariables.reset();
		StaticVariables.soundsEnabled = true;
	}

	protected static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}
}
