/*
 * A clickable board tile that holds a match category and an adult category. It shows a dialog icon
 * only when given a mismatch reason, and it plays flash and shrink effects. Clicking the tile
 * raises the static OnClicked event, and clicking its dialog raises OnDialogClicked. Both events
 * are shared by every tile and pass the tile itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Tile : MonoBehaviour, IPointerClickHandler
{
	public static event TileClickedHandler OnClicked;
	public static event TileClickedHandler OnDialogClicked;

	[SerializeField]
	private Image background;

	[SerializeField]
	private Image icon;

	[SerializeField]
	private Image invalid;

	[SerializeField]
	private GameObject dialogIcon;

	/// <summary>
	/// Set in Awake from the Image on the dialog icon's first child, so DialogColor works only
	/// after Awake.
	/// </summary>
	private Image dialogStroke;

	[System.NonSerialized]
	public TileMatchType MatchType;

	[System.NonSerialized]
	public AdultType AdultType;

	public static Color TileDefaultColor = new Color(1, 1, 0.741f);

	static readonly float InvalidEffectDuration = 0.5f;

	private bool matched = false;

	private string missMatchReason;

	public Color DialogColor
	{
		set
		{
			dialogStroke.color = value;
		}
	}

	public static TileMatchType RandomMatchType()
	{
		// Adult about 80% of the time, Object otherwise.
		return Random.value < 0.8f ? TileMatchType.Adult : TileMatchType.Object;
	}

	public bool Matched
	{
		get
		{
			return matched;
		}
	}

	public Sprite Sprite
	{
		get
		{
			return icon.sprite;
		}
		set
		{
			icon.sprite = value;
		}
	}

	public string MissMatchReason
	{
		get
		{
			return missMatchReason;
		}
		set
		{
			missMatchReason = value;

			// Null is stored as empty, so the getter never returns null and the dialog icon shows
			// only for non-empty reasons.
			if (missMatchReason == null)
			{
				missMatchReason = string.Empty;
			}

			dialogIcon.gameObject.SetActive(missMatchReason.Length > 0);
		}
	}

	private void Awake()
	{
		MissMatchReason = string.Empty;

		dialogStroke = dialogIcon.transform.GetChild(0).GetComponent<Image>();
	}

	public void OnPointerClick(PointerEventData data)
	{
		OnClicked(this);
	}

	public void SetMatched()
	{
		matched = true;
	}

	public void UnMatch()
	{
		matched = false;
	}

	public void Highlight(Color color)
	{
		background.color = color;
	}

	public void Invalid()
	{
		StartCoroutine(InvalidCoroutine());
	}

	IEnumerator InvalidCoroutine()
	{
		float elapsedTime = 0;

		invalid.color = Color.white;

		while (elapsedTime < InvalidEffectDuration)
		{
			elapsedTime += Time.deltaTime;

			// Each frame blends from the current color, brightened by 1.5, toward clear by the
			// elapsed fraction. The flash starts white and is clear once the fraction reaches 1.
			invalid.color = Color.Lerp(invalid.color * 1.5F, Color.clear, elapsedTime / InvalidEffectDuration);

			yield return null;
		}
	}

	public void Hide(float duration)
	{
		StartCoroutine(HideCoroutine(duration));
	}

	IEnumerator HideCoroutine(float duration)
	{
		float elapsedTime = 0;

		var rect = GetComponent<RectTransform>();

		var startSizeDelta = rect.sizeDelta;

		while (elapsedTime < duration)
		{
			elapsedTime += Time.deltaTime;
			rect.sizeDelta = Vector2.Lerp(startSizeDelta, Vector2.zero, elapsedTime / duration);
			yield return null;
		}
	}

	public void OnDialogClickedInstance()
	{
		OnDialogClicked(this);
	}

	public delegate void TileClickedHandler(Tile tile);
}
