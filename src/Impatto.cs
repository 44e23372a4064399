/*
 * Plays the animation clip named after tipoImpatto on a child object, tints the sprite slices and
 * sets the sorting order. Play shows the animated object; AnimazioneConclusa hides it again, once,
 * while isPlaying is set.
 */
using UnityEngine;

public class Impatto : MonoBehaviour {
    public TipoImpatto tipoImpatto = TipoImpatto.Radiale;
    public Animation animazione;
    public SpriteRenderer[] spicchi;
    public UnityEngine.Rendering.SortingGroup sortingGroup;
    private bool isPlaying = false;
    [ButtonInspector(nameof(Play))] [SerializeField] bool inspector_bottone_16;

    public void Play() {
        isPlaying = true;
        animazione.gameObject.SetActive(true);
        // The clip name is the enum value's name, e.g. Radiale.
        animazione.Play(tipoImpatto.ToString());
    }

    public void CambiaColore(Color colore) {
        foreach (var spicchio in spicchi) {
            spicchio.color = colore;
        }
    }

    private void AnimazioneConclusa() {
        if (isPlaying) {
            isPlaying = false;
            animazione.gameObject.SetActive(false);
        }
    }

    public void SetSortingLayer(int numero) {
        sortingGroup.sortingOrder = numero;
    }
}
