using UnityEngine;

// The same data as MatchColorsSO, for the bubbles of invalid matches.
[CreateAssetMenu(fileName = "MissMatchColors", menuName = "Match2/MissMatchColors", order = 5)]
public class MissMatchColorsSO : MatchColorsSO
{
}
