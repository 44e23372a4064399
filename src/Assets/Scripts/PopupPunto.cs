using UnityEngine;

/// <summary>
/// La scritta dei punti ("+1") che compare in un punto del mondo, sale e sparisce
/// </summary>
public static class PopupPunto
{
    public const float DURATA = 1f;

    public static GameObject GeneraPunto(Vector3 posizione, int punti, bool negativo)
    {
        GameObject popup = new GameObject("PopupPunto");
        popup.transform.position = posizione;
        popup.AddComponent<TextMesh>().text = (negativo ? "-" : "+") + punti;
        LeanTween.moveY(popup, posizione.y + 1f, DURATA);
        Object.Destroy(popup, DURATA);
        return popup;
    }
}
