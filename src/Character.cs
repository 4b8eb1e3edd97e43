/*
 * Defines the twelve adult categories, the three invalid-match reasons, and per-character data
 * pairing a sprite with both categories.
 */
using UnityEngine;

public enum AdultType
{
	HeteroMen, HeteroWomen, TransHeteroWomen, TransHeteroMen,
	BiWomen, BiMen, TransBiWomen, TransBiMen,
	HomoWomen, HomoMen, TransHomoWomen, TransHomoMen
}

[System.Serializable]
public enum InvalidMatchReason
{
	None,
	Object,
	Incompatible
}

[System.Serializable]
public struct CharacterInfo
{
    public Sprite Sprite;
	public TileMatchType MatchType;
	public AdultType AdultType;
}
