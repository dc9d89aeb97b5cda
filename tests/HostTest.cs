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
		StaticVariables.game_Pause = false;
	}

	protected static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}

	protected static PauseMenuButtons Pause()
	{
		var p = Make("Pause").AddComponent<PauseMenuButtons>();
		p.PauseObj = Make("P"); p.LaodingImg = Make("Li"); p.Controls = Make("C"); p.GamePlayBtns = Make("G"); p.Pausebtn = Make("Pb"); p.timeBar = Make("T");
		p.PauseObj.SetActive(false); p.LaodingImg.SetActive(false);
		return p;
	}
}
