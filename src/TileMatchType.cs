/*
 * Tile categories; RandomMatchType picks Adult about 80% of the time.
 */
using UnityEngine;

public enum TileMatchType
{
	Adult,
	Object,
}
