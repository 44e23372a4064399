using UnityEngine;

namespace CalveNor.TalviDex.Pizza
{
    public class Pizza : MonoBehaviour
    {
        public ControllerPizza controller;
        public AudioClip suonoCampanello;
        public Transform campanello;
        public SpriteRenderer allertaCampanello;
        public PartiDaColorare partiDaColorare;
        public GameObject ruotaPizza;
        public Transform[] posizioni;
        public IngredientePizza[] ingredientiSullaPizza;

        //Inizializzazione
        public void Start()
        {

        }

        public bool AggiungiIngrediente(IngredientePizza ingrediente, Vector3 posizione, float raggioAccettazione)
        {
            return false;
        }

        public void Svuota()
        {

        }

        public void Muovi(float posizione, float tempo, AnimationCurve curvaEntrataPiatto)
        {

        }

        public void AttivaAllertaCampanello()
        {

        }

        public void DisattivaAllertaCampanello()
        {

        }

        public bool IsPizzaPiena()
        {
            return false;
        }
        public void PunchIngredientiCorretti(IngredientePizza.TipoIngredientePizza[] ingredientiGiusti)
        {

        }

        public int CalcolaCorrettezza(IngredientePizza.TipoIngredientePizza[] ingredientiGiusti)
        {
            return 0;
        }

        public void TogliIngrediente(IngredientePizza ingrediente)
        {

        }

        public IngredientePizza CercaIngrediente(Vector3 posizioneInCuiCercare, float raggio)
        {
            return null;
        }

        public void CampanelloSuonato()
        {

        }
    }

}
