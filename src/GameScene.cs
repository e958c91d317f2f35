/// <summary>
/// The game's screens, by the names they are loaded under.
/// </summary>
public enum GameScene
{
    Splash,
    Home,
    GamePlay,
    UserHands
}
