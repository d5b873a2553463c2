/// <summary>
/// What a gameplay session is played with: the level, the character prefab and the ring opponent
/// (overrideWithMe keeps the ones set here instead of the saved choice).
/// </summary>
public class SessionStats
{
    public BasicLevel currentLevelStats;
    public string currentChar;
    public string currentOpponent;
    public bool overrideWithMe;
}
