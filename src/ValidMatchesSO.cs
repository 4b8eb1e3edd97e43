/*
 * Asset with a row-major 12 by 12 pairing table: HeteroWomen (1) with BiMen (5) reads index 1 * 12
 * + 5 = 17.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ValidMatches", menuName = "Match2/ValidMatches", order = 1)]
public class ValidMatchesSO : ScriptableObject
{
    public bool[] ValidMatches;

    public bool IsValid(AdultType type1, AdultType type2)
    {
        int index = (((int)type1) * 12) + (int)type2;
        return ValidMatches[index];
    }
}
