/*
 * Counts down while IsRunning is set, draining a fill bar and raising static half-time and
 * finished events. SetupTimer must be called first to set the maximum and remaining time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static event TimerFinishedHandler OnFinished;
    public static event TimerHalfTimePassedHandler OnHalfTimePassed;

    public delegate void TimerFinishedHandler();
    public delegate void TimerHalfTimePassedHandler();

    [System.NonSerialized]
    public float MaxTime = 0;

    [SerializeField]
    private Image bar;

    private float timeLeft = 0;
    private bool isRunning = false;

    private Rect barMaxRect;

    private Vector2 barStartSizeDelta;

    public bool IsRunning
    {
        get
        {
            return isRunning;
        }
        set
        {
            isRunning = value;
        }
    }

    public void SetupTimer(float maxTime)
    {
        MaxTime = maxTime;
        timeLeft = MaxTime;
    }

    void Update()
    {
        if (isRunning)
        {
            timeLeft -= Time.deltaTime;

            if (timeLeft < 0)
            {
                // Clamping to zero makes the exact zero check below reachable.
                timeLeft = 0;
            }

            bar.fillAmount = timeLeft / MaxTime;

            // Fires on every frame while running at or past half, not just once. OnFinished
            // likewise repeats each frame until IsRunning is cleared.
            if (timeLeft <= MaxTime / 2f)
            {
                OnHalfTimePassed();
            }

            if (timeLeft == 0)
            {
                OnFinished();
            }
        }
    }
}
