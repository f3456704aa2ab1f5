/// <summary>
/// Game state values compared with ConfigGame.stateGame.
/// </summary>
public static class GameState
{
    public const int PLAYING = ConfigGame.STATE_PLAYING;
}
