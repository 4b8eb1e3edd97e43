using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the Results screen: a kind of couple and how many were made.
/// </summary>
public class MatchEntry : MonoBehaviour
{
    [SerializeField] private LocalizedText firstKind;
    [SerializeField] private LocalizedText secondKind;
    [SerializeField] private Text countText;

    // The key is a GameStats key: "Kind1+Kind2", or "Group" with no second kind.
    public void Setup(string key, int count)
    {
        string[] kinds = key.Split('+');

        firstKind.ChangeKey(kinds[0]);
        secondKind.ChangeKey(kinds.Length > 1 ? kinds[1] : "EmptyString");
        countText.text = count.ToString();
    }
}
