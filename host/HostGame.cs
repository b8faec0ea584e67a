// Everything the host registers with the engine stand-in: prefabs first (scenes wire inspector fields to them), then the scenes.
public static class HostGame
{
	/// <summary>The scene the engine loads first; its logo state ends into "StartScreen".</summary>
	public const string FirstScene = "Splash";

	public static void Register()
	{
		Prefabs.Register();
		StartScenes.Register();
		GameScene.Register();
	}
}
