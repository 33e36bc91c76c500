// The scenes the host loads, in build-index order, each built in code as the engine would load
// its scene file.
using UnityEngine;

public static class Scenes
{
	static bool registered;

	public static void Register()
	{
		if (registered)
			return;
		registered = true;
		PlayerLoop.AddScene("MainMenu", MainMenuScene.Build);
		PlayerLoop.AddScene("Game", () => GameScene.Build(false));
		PlayerLoop.AddScene("TournamentGame", () => GameScene.Build(true));
		PlayerLoop.AddScene("SplitGame", SplitGameScene.Build);
		PlayerLoop.AddScene("Customs", CustomsScene.Build);
		// The tournament menu is not in this project: an empty scene.
		PlayerLoop.AddScene("Tournament", () => { });
	}
}
