// The host's scene 3, "Main Scene", built in code with plain values and blank art.
using UnityEngine;

public static partial class Scenes
{
	static void MainScene()
	{
		MainCamera(new Vector3(10, 20, -5), new Vector3(60, 0, 0));
	}
}
