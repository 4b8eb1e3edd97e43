using UnityEngine;

[CreateAssetMenu(fileName = "MissMatchTexts", menuName = "Match2/MissMatchTexts", order = 6)]
public class MissMatchTexts : ScriptableObject
{
    // Language keys of the reasons, one per tile of the pair.
    public TextsPair[] Pairs;

    public TextsPair GetRandomPair()
    {
        return Pairs[Random.Range(0, Pairs.Length)];
    }
}
