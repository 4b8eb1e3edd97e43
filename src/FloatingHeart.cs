using UnityEngine;

/// <summary>
/// Rises up the screen from where GameManager placed it until stopped.
/// </summary>
public class FloatingHeart : MonoBehaviour
{
    [SerializeField] private float speed = 800f;

    private RectTransform rect;
    private bool moving;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (moving)
        {
            rect.anchoredPosition += Vector2.up * (speed * Time.deltaTime);
        }
    }

    public void Move()
    {
        moving = true;
    }

    public void Stop()
    {
        moving = false;
    }
}
