/// <summary>
/// The score of the level being played.
/// </summary>
public static class ScoresManager
{
    public static int CurrentPoints;

    public static void AddPoints(int points)
    {
        CurrentPoints += points;
    }
}
