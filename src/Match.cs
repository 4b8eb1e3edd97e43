using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A closed group of tiles, two as GameManager builds them, with the colours it was given.
/// </summary>
public class Match
{
    public Tile[] Tiles { get; private set; }
    public Color MatchColor { get; private set; }
    public Color MissMatchColor { get; private set; }

    public Match(List<Tile> tiles, Color matchColor, Color missMatchColor)
    {
        // A copy, since GameManager clears its list once the match is made.
        Tiles = tiles.ToArray();
        MatchColor = matchColor;
        MissMatchColor = missMatchColor;
    }

    public void Highlight(bool on)
    {
        foreach (Tile t in Tiles)
        {
            t.Highlight(on ? MatchColor : Tile.TileDefaultColor);
        }
    }

    // An object in the group outranks an incompatible couple.
    public InvalidMatchReason Validate(ValidMatchesSO validMatches)
    {
        if (GetObjectSprite() != null)
        {
            return InvalidMatchReason.Object;
        }

        for (int i = 0; i < Tiles.Length; i++)
        {
            for (int j = i + 1; j < Tiles.Length; j++)
            {
                if (!validMatches.IsValid(Tiles[i].AdultType, Tiles[j].AdultType))
                {
                    return InvalidMatchReason.Incompatible;
                }
            }
        }

        return InvalidMatchReason.None;
    }

    // Frees the tiles so they can be paired again, with the invalid flash.
    public void Invalidate()
    {
        foreach (Tile t in Tiles)
        {
            t.UnMatch();
            t.Invalid();
        }
    }

    public Sprite GetObjectSprite()
    {
        foreach (Tile t in Tiles)
        {
            if (t.MatchType == TileMatchType.Object)
            {
                return t.Sprite;
            }
        }

        return null;
    }

    public void SetReason(TextsPair pair)
    {
        Tiles[0].MissMatchReason = pair.Text1;
        Tiles[1].MissMatchReason = pair.Text2;

        foreach (Tile t in Tiles)
        {
            t.DialogColor = MissMatchColor;
        }
    }
}
