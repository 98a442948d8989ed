/// <summary>
/// The scene the game is in.
/// </summary>
public enum CurrentScene {
	None,
	Home,
	Game,
}
