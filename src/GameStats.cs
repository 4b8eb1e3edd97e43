using System.Collections.Generic;

/// <summary>
/// Counts the valid couples of a round by kind, for the Results screen.
/// </summary>
public static class GameStats
{
    // A couple's key is "Kind1+Kind2"; a group of more than two counts under "Group".
    public static readonly Dictionary<string, int> MatchesCount = new Dictionary<string, int>();

    public static void Clear()
    {
        MatchesCount.Clear();
    }

    public static void Increment(AdultType type1, AdultType type2)
    {
        // The lower kind goes first, so the order the tiles were clicked in doesn't matter.
        Increment(type1 <= type2 ? type1 + "+" + type2 : type2 + "+" + type1);
    }

    public static void Increment()
    {
        Increment("Group");
    }

    private static void Increment(string key)
    {
        MatchesCount.TryGetValue(key, out int count);
        MatchesCount[key] = count + 1;
    }
}
