// Stand-in for Unity's immediate-mode UnityEngine.GUI and GUIStyle (Unity engine): a label keeps its last text and draws nothing.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUI
    {
        /// <summary>The text of the last label, as the screen would show it.</summary>
        public static string ultimoTesto;

        public static void Label(Rect position, string text, GUIStyle style) => ultimoTesto = text;
    }
}
