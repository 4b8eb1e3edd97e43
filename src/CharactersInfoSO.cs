/*
 * Holds the lists of characters and objects. GetObjectText finds the object entry with the given
 * sprite and looks up its text key in the current language.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

[CreateAssetMenu(fileName = "CharactersInfo", menuName = "Match2/CharactersInfo", order = 3)]
public class CharactersInfoSO : ScriptableObject
{
    public List<CharacterInfo> Characters;
    public List<ObjectInfo> Objects;

    // The object's text in the current language.
    public string GetObjectText(Sprite sprite)
    {
        ObjectInfo info = Objects.Find(o => o.Sprite == sprite);
        return LanguageManager.Instance.GetTextValue(info.Text);
    }
}
