// Stand-in for the game engine's UI components (UnityEngine.UI) and its scene loading
// (UnityEngine.SceneManagement), which can't be had here: the state the scripts set, with
// nothing drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Imported by the scripts but not called: there are no scene loads here.</summary>
    public static class SceneManager { }
}
