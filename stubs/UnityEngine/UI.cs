// Stand-in for Unity's engine (UnityEngine.UI, .Events, .EventSystems, .SceneManagement), not
// Unity itself: only the members the game's scripts and the example call. Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
    }

    /// <summary>
    /// A click runs onClick while the button is interactable and active.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class Button : Component, IPointerClickHandler
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
        public SpriteState spriteState;

        public Image image => GetComponent<Image>();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }

    public class CanvasScaler : Component
    {
        public Vector2 referenceResolution;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;

        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        private static Scene activeScene;
        private static string pending;

        /// <summary>
        /// The host builds the new scene here.
        /// </summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// Takes effect at the end of the frame: every object of the old scene is destroyed.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static void EndFrame()
        {
            if (pending == null)
            {
                return;
            }

            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                Object.Destroy(gameObject);
            }

            activeScene.name = pending;
            pending = null;
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }
    }
}
