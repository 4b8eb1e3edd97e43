/*
 * A serializable UnityEvent that hands its listeners the reason a match was invalid.
 */
using UnityEngine.Events;

[System.Serializable]
public class InvalidMatchEvent : UnityEvent<InvalidMatchReason>
{
}
