using UnityEngine;

namespace CalveNor.TalviDex.Archery
{
    /// <summary>
    /// I controlli dell'arco di un giocatore (uno per lato): il corpo della freccia da incoccare, la base dell'arco che
    /// segue la punta e l'arco che ruota con lei, il limite della corda, la traccia e gli sprite delle frecce
    /// </summary>
    public class ControllerArchery : MonoBehaviour
    {
        /// <summary>
        /// This class holds only inspector references and state flags; it has no behaviour of its
        /// own.
        /// </summary>
        public GameObject corpoFrecciaPrefab;
        public bool isIncoccata;
        public Transform arcoBase;
        public Transform arco;
        public Transform posizioneMassimaEsclusione;
        public GameObject trazeFrecciaController;
        public SpriteRenderer[] spritePrefabFrecce;
        public bool primoTouch;
    }
}
