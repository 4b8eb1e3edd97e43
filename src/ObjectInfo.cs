/*
 * Serializable data holders: an object's sprite with its text, and a pair of texts.
 */
using UnityEngine.SceneManagement;
using SmartLocalization.Editor;
using UnityEngine;

[System.Serializable]
public struct ObjectInfo
{
	public Sprite Sprite;
	public string Text;
}

[System.Serializable]
public struct TextsPair
{
    public string Text1;
    public string Text2;
}
