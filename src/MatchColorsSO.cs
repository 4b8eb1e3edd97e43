/*
 * A list of colours; GetRandomColor returns one of them, each equally likely.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MatchColors", menuName = "Match2/MatchColors", order = 4)]
public class MatchColorsSO : ScriptableObject
{
    public Color[] Colors;

    public Color GetRandomColor()
    {
        return Colors[Random.Range(0, Colors.Length)];
    }
}
