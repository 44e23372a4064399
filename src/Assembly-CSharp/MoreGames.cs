/*
 * Builds the more-games panel: Start creates one card per listed game, stacked upward. Update
 * pauses cards scrolled outside the two limit transforms and resumes those inside. Istanzia loads
 * the panel prefab under the first Canvas found and strips the clone suffix from its name, which
 * lets IsAttivo find it by the prefab's name. ChiudiMoreGames starts the disappear transition and
 * passes DistruggiDopo a callback that sets isDistruggendo, which stops Update's checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public partial class MoreGames : MonoBehaviour {

    [Header("Setup")]
    public float gapTraSchede = 1000;
    [Header("Schede")]
    public GameObject prefabScheda;
    public Transform containerSchede;
    public RectTransform contenutoScrollRect;
    public Transform limiteVideoAlto;
    public Transform limiteVideoBasso;
    public Transizione transizione;

    [Header("Giochi mostrati")]
    public List<GiocoMoreGames> listaGiochi;
    private SchedaMoreGames[] listaSchede;

    private RectTransform coordinatePrefab;
    private bool isDistruggendo;
    private bool isComparendo;

    public void Start() {
        coordinatePrefab = prefabScheda.GetComponent<RectTransform>();
        isDistruggendo = false;

        listaSchede = new SchedaMoreGames[listaGiochi.Count];
        for (int i = 0; i < listaGiochi.Count; i++) {
            GameObject nuovaScheda = Instantiate(prefabScheda, containerSchede);

            nuovaScheda.GetComponent<SchedaMoreGames>().Inizializza(listaGiochi[i]);
            // Cards are spaced by the prefab height plus 50 units: with a height of 300, card 0
            // sits at 0, card 1 at 350 and card 2 at 700 in local space.
            nuovaScheda.transform.localPosition = Vector3.zero + Vector3.up * i * (coordinatePrefab.rect.height + 50);
            
            listaSchede[i] = nuovaScheda.GetComponent<SchedaMoreGames>();
        }
    }

    public void Comparso() {
        isComparendo = true;
    }

    private void Update() {
        if (isDistruggendo)
            return;

        foreach (var scheda in listaSchede) {
            float y = scheda.transform.position.y;
            // Every frame, a card is paused when its world y is above the top limit or below the
            // bottom one, and resumed otherwise.
            if (y > limiteVideoAlto.position.y || y < limiteVideoBasso.position.y) {
                scheda.Pausa();
            } else {
                scheda.Riprendi();
            }
        }
    }

    public void ChiudiMoreGames() {
        this.DistruggiDopo(TEMPO_SCOMPARSA, () => isDistruggendo = true);

        Transizione transizione = GetComponent<Transizione>();
        transizione.Scompari();
    }

    public static GameObject Istanzia() {
        Transizione prefab = Resources.Load<Transizione>("Prefabs/More games");

        GameObject moreGames = Instantiate(prefab.gameObject, FindObjectOfType<Canvas>().transform);
        moreGames.gameObject.name = moreGames.gameObject.name.Replace("(Clone)", "");

        return moreGames;
    }

    public static bool IsAttivo() {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/More games");

        // Only direct children of the first Canvas found are searched; returns false when none has
        // the prefab's name.
        Transform tr = FindObjectOfType<Canvas>().transform.Find(prefab.name);
        if (tr != null)
            return tr.gameObject.activeInHierarchy;

        return false;
    }
}
