// Stand-in for the game engine's UI (UnityEngine.UI), not the engine itself: components that only
// keep what the scripts set, with nothing drawn. UnityEngine.SceneManagement is a namespace that a
// script imports and uses nothing from.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class SceneManagementNamespace
    {
    }
}
