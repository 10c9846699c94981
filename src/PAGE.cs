/// <summary>
/// The page a level shows: the game itself, or its result.
/// </summary>
public enum PAGE
{
	GAME,
	WIN,
	LOSE
}
