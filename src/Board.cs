/*
 * Builds and clears the grid of tiles. CreateBoard copies the tile template once per cell into a
 * centred layout and keeps the copies in one list, which Hide, Clear and ClearDialogs then walk.
 * Each tile's character comes either from a fixed list of indexes or at random for a random match
 * type. Clear destroys the tiles and empties the list. CreateBoard needs that before it builds
 * again, because it reads the fixed list at the index given by how many tiles the list already
 * holds.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct BoardSize
{
    public int rows;
    public int columns;

    public BoardSize(int rows, int columns)
    {
        this.rows = rows;
        this.columns = columns;
    }
}

public class Board : MonoBehaviour
{
    [SerializeField] private Tile tilePrefab;
    [SerializeField] private CharactersInfoSO charactersInfo;
    [SerializeField] private float spacing;

    private List<Tile> tiles = new List<Tile>();

    // Lays the tiles in a centred grid; with no fixed characters each tile is random.
    public void CreateBoard(BoardSize size, int[] characters)
    {
        Vector2 tileSize = tilePrefab.GetComponent<RectTransform>().sizeDelta;

        for (int row = 0; row < size.rows; row++)
        {
            for (int column = 0; column < size.columns; column++)
            {
                CharacterInfo character = characters == null ? RandomCharacter(Tile.RandomMatchType()) : charactersInfo.Characters[characters[tiles.Count]];

                Tile tile = Instantiate(tilePrefab, transform);
                // Cell centres are one tile plus spacing apart, measured from the middle of the
                // grid. With 3 columns, a 200-unit tile and spacing 20, columns 0, 1 and 2 sit at
                // x -220, 0 and 220, and row 0 is the top row at y +220.
                tile.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                    (column - (size.columns - 1) / 2f) * (tileSize.x + spacing),
                    ((size.rows - 1) / 2f - row) * (tileSize.y + spacing));
                tile.Sprite = character.Sprite;
                tile.MatchType = character.MatchType;
                tile.AdultType = character.AdultType;
                tile.Highlight(Tile.TileDefaultColor);

                tiles.Add(tile);
            }
        }
    }

    private CharacterInfo RandomCharacter(TileMatchType matchType)
    {
        List<CharacterInfo> candidates = charactersInfo.Characters.FindAll(c => c.MatchType == matchType);
        return candidates[Random.Range(0, candidates.Count)];
    }

    public void Hide(float duration)
    {
        foreach (Tile tile in tiles)
        {
            tile.Hide(duration);
        }
    }

    public void Clear()
    {
        foreach (Tile tile in tiles)
        {
            Destroy(tile.gameObject);
        }

        tiles.Clear();
    }

    public void ClearDialogs()
    {
        foreach (Tile tile in tiles)
        {
            tile.MissMatchReason = string.Empty;
        }
    }
}
