/*
 * Drives a tutorial as an ordered list of inspector-set UnityEvents, each normally calling one of
 * the step methods below. A step either sets a wait flag, which a matching GameManager event or a
 * mouse click later clears before advancing, or it sets none, and then Update advances on the next
 * frame. Start subscribes to the game's events and runs the first step. When skip is set, it
 * instead deactivates the tutorial and builds a new board directly. Running past the last step
 * deactivates the object.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using SmartLocalization.Editor;

public class TutorialManager : MonoBehaviour
{
	[SerializeField]
	private GameManager game;

	[SerializeField]
	private GameObject tutorialOverlay;

	[SerializeField]
	private LocalizedText tutorialMessage;

	[SerializeField]
	private bool skip;

	[SerializeField]
	private UnityEvent[] steps;

	private int currentStep = 0;

	private bool waitingForMatchButton = false;
	private bool waitingForMatchDone = false;
	/// <summary>
	/// None means not waiting; otherwise only an invalid match with this exact reason advances.
	/// </summary>
	private InvalidMatchReason waitingForInvalidMatchReason = InvalidMatchReason.None;
	private bool waitingForValidMatches = false;
	private bool waitingForHalfTime = false;
	/// <summary>
	/// Negative means not waiting for a click; otherwise this holds the Time.time at which the wait
	/// began.
	/// </summary>
	private float waitingForInputSince = -1;

	void Start()
	{
		tutorialOverlay.SetActive(false);

		game.OnMatchDone.AddListener(OnMatchDone);
		game.OnMatchButtonPressed.AddListener(OnMatchButtonClicked);
		game.OnInvalidMatch.AddListener(OnInvalidMatch);
		game.OnValidMatches.AddListener(OnValidMatches);
		game.OnHalfTime.AddListener(OnHalfTime);

		if (skip)
		{
			OnTutorialFinished();

			gameObject.SetActive(false);

			game.NewBoard();
		}
		else
		{
			steps[currentStep].Invoke();
		}
	}

	void Update()
	{
		// Any pending game wait blocks both click handling and automatic advancing.
		if (waitingForMatchButton || waitingForMatchDone || waitingForInvalidMatchReason != InvalidMatchReason.None || waitingForValidMatches || waitingForHalfTime)
		{
			return;
		}

		if (waitingForInputSince >= 0)
		{
			// Clicks in the first half second of the wait are ignored: a wait started at 10.0
			// accepts a click only after 10.5.
			if (Time.time > (waitingForInputSince + 0.5f)) // Wait a while after instructions appear to actually allow input.
			{
				if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
				{
					waitingForInputSince = -1;

					NextStep();
				}
			}

			return;
		}

		// No wait is pending, so a step that set no flag is followed by the next step one frame
		// later.
		NextStep();
	}

	private void NextStep()
	{
		// Step 0 runs from Start, so the counter is advanced before invoking.
		currentStep++;

		if (currentStep < steps.Length)
		{
			steps[currentStep].Invoke();
		}
		else
		{
			OnTutorialFinished();
		}
	}

	private void OnTutorialFinished()
	{
		gameObject.SetActive(false);
	}

	private void OnMatchDone()
	{
		if (waitingForMatchDone)
		{
			waitingForMatchDone = false;

			NextStep();
		}
	}

	private void OnMatchButtonClicked()
	{
		if (waitingForMatchButton)
		{
			waitingForMatchButton = false;

			NextStep();
		}
	}

	private void OnInvalidMatch(InvalidMatchReason reason)
	{
		if (waitingForInvalidMatchReason == reason)
		{
			waitingForInvalidMatchReason = InvalidMatchReason.None;

			NextStep();
		}
	}

	private void OnValidMatches()
	{
		if (waitingForValidMatches)
		{
			waitingForValidMatches = false;

			NextStep();
		}
	}

	private void OnHalfTime()
	{
		if (waitingForHalfTime)
		{
			waitingForHalfTime = false;

			NextStep();
		}
	}

	#region Steps

	[TutorialStep]
	public void PauseTimer()
	{
		game.PauseTimer();
	}

	[TutorialStep]
	public void LoadLevel(FixedLevelSO level)
	{
		game.LoadLevel(level);
	}

	[TutorialStep]
	public void LoadRandomLevel()
	{
		game.NewBoard();
	}

	[TutorialStep]
	public void LoadRandomLevelSquareBoard(int sideCount)
	{
		game.NewBoard(sideCount, sideCount);
	}

	[TutorialStep]
	public void ShowMessage(string key)
	{
		game.SetMessageKey(string.Empty);

		tutorialOverlay.SetActive(true);

		tutorialMessage.ChangeKey(key);
	}

	[TutorialStep]
	public void WaitForInput()
	{
		waitingForInputSince = Time.time;
	}

	[TutorialStep]
	public void HideMessage()
	{
		tutorialOverlay.SetActive(false);
	}

	[TutorialStep]
	public void ResumeTimer()
	{
		game.ResumeTimer();
	}

	[TutorialStep]
	public void WaitForMatchDone()
	{
		// Unlike the other wait steps, this one disables match clicks.
		game.CanClickMatch = false;

		waitingForMatchDone = true;
	}

	[TutorialStep]
	public void WaitForMatchButton()
	{
		game.CanClickMatch = true;

		waitingForMatchButton = true;
	}

	[TutorialStep]
	public void WaitForInvalidMatch()
	{
		game.CanClickMatch = true;

		waitingForInvalidMatchReason = InvalidMatchReason.Incompatible;
	}

	[TutorialStep]
	public void WaitForMatchWithObject()
	{
		game.CanClickMatch = true;

		waitingForInvalidMatchReason = InvalidMatchReason.Object;
	}

	[TutorialStep]
	public void WaitForValidMatches()
	{
		waitingForValidMatches = true;
	}

	[TutorialStep]
	public void WaitForHalfTime()
	{
		waitingForHalfTime = true;
	}

	// Macros

	[TutorialStep]
	public void PauseForMessage(string message)
	{
		// The combined steps run within one invoke, so pausing, showing the message and waiting
		// all begin in the same frame.
		PauseTimer();
		ShowMessage(message);
		WaitForInput();
	}

	[TutorialStep]
	public void ResumeUntilMatchDone()
	{
		HideMessage();
		ResumeTimer();
		WaitForMatchDone();
	}

	[TutorialStep]
	public void ResumeUntilMatchPressed()
	{
		HideMessage();
		ResumeTimer();
		WaitForMatchButton();
	}

	[TutorialStep]
	public void ResumeUntilValidMatches()
	{
		HideMessage();
		ResumeTimer();
		WaitForValidMatches();
	}

	[TutorialStep]
	public void ResumeUntilInvalidMatch()
	{
		HideMessage();
		ResumeTimer();
		WaitForInvalidMatch();
	}

	[TutorialStep]
	public void ResumeUntilHalfTime()
	{
		HideMessage();
		game.HandleGame();
		ResumeTimer();
		WaitForHalfTime();
	}

	[TutorialStep]
	public void Resume()
	{
		HideMessage();
		game.HandleGame();
		ResumeTimer();
	}

	#endregion Steps
}
