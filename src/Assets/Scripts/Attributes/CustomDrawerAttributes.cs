using UnityEngine;

public class LineHorizontal : PropertyAttribute
{
    public int livelloIndentazione;

    public LineHorizontal(float padding = 1, float thickness = 1, bool rectFrom0 = true, float lunghezza = 0,
        float indentazione = 0)
    {
        livelloIndentazione = Mathf.Clamp(Mathf.Clamp(livelloIndentazione, -3, 3), 0, 3);
    }
}
