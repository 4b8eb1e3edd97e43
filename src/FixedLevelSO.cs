using UnityEngine;

[CreateAssetMenu(fileName = "FixedLevel", menuName = "Match2/FixedLevel", order = 2)]
public class FixedLevelSO : ScriptableObject
{
    public BoardSize size;

    // Indexes into the characters list, row by row.
    public int[] characters;
}
