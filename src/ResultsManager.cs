/*
 * Builds the results screen from GameStats.MatchesCount. Start sizes the entries container, then
 * creates one MatchEntry per key, stacked top to bottom, or plays the "Cricket" effect when there
 * are none. The screen has a results panel and an info panel that slide sideways. The info and
 * results buttons each start a 0.25 s slide and swap which of the two buttons is visible, so only
 * one is shown at a time. The home button waits for the click sound to end before loading the
 * MainMenu scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultsManager : MonoBehaviour
{
    [SerializeField]
    private GameObject matchEntryPrefab;

    [SerializeField]
    private RectTransform entriesContainer;

    [SerializeField]
    private float spacing;

    [SerializeField]
    private Button homeButton;

    [SerializeField]
    private Button infoButton;

    [SerializeField]
    private Button resultsButton;

    [SerializeField]
    private RectTransform resultsBody;

    [SerializeField]
    private RectTransform infoBody;

    [SerializeField]
    private FXsManager fxsManager;

    private void Awake()
    {
        // The results panel is showing at start, so only the info button is offered.
        resultsButton.gameObject.SetActive(false);
    }

    private void Start()
    {
        var matchesCount = GameStats.MatchesCount;

        var keys = matchesCount.Keys;

        float entryHeight = matchEntryPrefab.GetComponent<RectTransform>().sizeDelta.y;

        // Resize container to fit all entries.

        float containerHeight = 0;

        if (matchesCount.Count > 0)
        {
            // Each entry takes its height plus spacing, minus one spacing after the last: 3
            // entries of height 100 with spacing 10 give 3 * 110 - 10 = 320.
            containerHeight = (entryHeight + spacing) * matchesCount.Count - spacing; // Phantom spacing at the end
        }

        entriesContainer.sizeDelta = new Vector2(entriesContainer.sizeDelta.x, containerHeight);

        // Instantiate entries.

        int i = 0;

        if (keys.Count > 0)
        {
            foreach (var key in keys)
            {
                var entry = Instantiate(matchEntryPrefab, entriesContainer);
                // Setup localized texts.
                entry.GetComponent<MatchEntry>().Setup(key, matchesCount[key]);

                // Set entry position.

                var entryRect = entry.GetComponent<RectTransform>();

                // Entries stack downward from the top: with height 100 and spacing 10, they sit at
                // y = 0, -110 and -220.
                entryRect.anchoredPosition = new Vector2(0, -(entryHeight + spacing) * i);
                // Forces a unit scale whatever scale parenting left the entry with.
                entryRect.localScale = Vector3.one;

                i++;
            }
        }
        else
        {
            fxsManager.Play("Cricket", 1f, true);
        }
    }

    public void OnHomeClicked()
    {
        fxsManager.Play("Click_boton");
        // Disabling the button keeps repeated clicks from starting more load coroutines.
        homeButton.interactable = false;

        StartCoroutine(LoadHomeCoroutine());
    }

    public void OnInfoClicked()
    {
        fxsManager.Play("Click_boton");
        infoButton.interactable = false;

        StartCoroutine(ShowInfoCoroutine());
    }

    public void OnResultsClicked()
    {
        fxsManager.Play("Click_boton");
        resultsButton.interactable = false;

        StartCoroutine(ShowResultsCoroutine());
    }

    public void OnFundacionBrarerioLinkClicked()
    {
        Application.OpenURL("https://www.brarerio.org.ar");
    }

    private IEnumerator LoadHomeCoroutine()
    {
        yield return new WaitUntil(() => { return !fxsManager.IsPlaying(); }); // Wait until click sound has finished.

        SceneManager.LoadScene("MainMenu");
    }

    private IEnumerator ShowInfoCoroutine()
    {
        float elapsedTime = 0;
        float transitionDuration = 0.25F;

        var resultsStartPosition = resultsBody.anchoredPosition;
        // Moves the info panel to x = 0 and shifts the results panel left by the same amount,
        // keeping their spacing. Vector2.Lerp clamps t, so the last frame lands exactly on target
        // even when elapsedTime overshoots.
        var resultsTargetPosition = new Vector3(resultsStartPosition.x - infoBody.anchoredPosition.x, resultsStartPosition.y);

        var infoStartPosition = infoBody.anchoredPosition;
        var infoTargetPosition = new Vector3(infoStartPosition.x - infoBody.anchoredPosition.x, infoStartPosition.y);

        while (elapsedTime < transitionDuration)
        {
            elapsedTime += Time.deltaTime;

            resultsBody.anchoredPosition = Vector2.Lerp(resultsStartPosition, resultsTargetPosition, elapsedTime / transitionDuration);
            infoBody.anchoredPosition = Vector2.Lerp(infoStartPosition, infoTargetPosition, elapsedTime / transitionDuration);

            yield return null;
        }

        // The button is re-enabled before it is hidden so that it works the next time it is shown.
        infoButton.interactable = true;

        infoButton.gameObject.SetActive(false);
        resultsButton.gameObject.SetActive(true);
    }

    private IEnumerator ShowResultsCoroutine()
    {
        float elapsedTime = 0;
        float transitionDuration = 0.25F;

        var resultsStartPosition = resultsBody.anchoredPosition;
        // Reverse slide: the results panel returns to x = 0 and the info panel moves by the same
        // offset.
        var resultsTargetPosition = new Vector3(resultsStartPosition.x - resultsBody.anchoredPosition.x, resultsStartPosition.y);

        var infoStartPosition = infoBody.anchoredPosition;
        var infoTargetPosition = new Vector3(infoStartPosition.x - resultsBody.anchoredPosition.x, infoStartPosition.y);

        while (elapsedTime < transitionDuration)
        {
            elapsedTime += Time.deltaTime;

            resultsBody.anchoredPosition = Vector3.Lerp(resultsStartPosition, resultsTargetPosition, elapsedTime / transitionDuration);
            infoBody.anchoredPosition = Vector3.Lerp(infoStartPosition, infoTargetPosition, elapsedTime / transitionDuration);

            yield return null;
        }

        resultsButton.interactable = true;

        resultsButton.gameObject.SetActive(false);
        infoButton.gameObject.SetActive(true);
    }
}
