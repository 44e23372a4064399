/*
 * Each transform in posizioni is one ingredient slot on the pizza. AggiungiIngrediente snaps a
 * dropped ingredient into the nearest free slot in range, and the bell alert lights once no slot
 * is empty. TogliIngrediente and Svuota free slots and turn the alert off. CampanelloSuonato ends
 * the controller's round only while tapping is allowed and every slot is filled. Scoring counts
 * ordered ingredient types found anywhere on the pizza, each placed ingredient matching at most
 * one ordered entry. Start must run first, since it sizes the slot array.
 */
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
            // One entry per slot, all null at start; a null entry is what marks a slot as free.
            ingredientiSullaPizza = new IngredientePizza[posizioni.Length];
            // The pizza colours its parts red when it is the controller's pizzaRossa, blue
            // otherwise.
            partiDaColorare.Colora(this == controller.pizzaRossa ? Giocatore.Rosso : Giocatore.Blu);
            DisattivaAllertaCampanello();
        }

        /// <summary>
        /// Mette l'ingrediente, lasciato in posizione, nella posizione libera più vicina entro raggioAccettazione; piena la pizza, il campanello chiama
        /// </summary>
        public bool AggiungiIngrediente(IngredientePizza ingrediente, Vector3 posizione, float raggioAccettazione)
        {
            // -1 means no slot has been picked yet; distances are measured in 2D, so z is ignored.
            int scelta = -1;
            for (int i = 0; i < posizioni.Length; i++)
            {
                float distanza = Vector2.Distance(posizioni[i].position, posizione);
                // A slot wins only if it is free, within the radius, and strictly closer than the
                // current pick, so on a tie the lower index stays.
                if (ingredientiSullaPizza[i] == null && distanza <= raggioAccettazione
                    && (scelta < 0 || distanza < Vector2.Distance(posizioni[scelta].position, posizione))) scelta = i;
            }
            // With no free slot in range nothing is placed and the caller gets false.
            if (scelta < 0) return false;

            ingredientiSullaPizza[scelta] = ingrediente;
            // The root moves to where the sprite is drawn and the sprite's offset is zeroed, so
            // the visible ingredient keeps its place before sliding to the slot.
            ingrediente.transform.position = ingrediente.sprite.position;
            ingrediente.sprite.localPosition = Vector3.zero;
            // The slot position is converted into the ingredient's parent space because
            // VaiInPosizione takes a local target.
            ingrediente.VaiInPosizione(ingrediente.transform.parent.InverseTransformPoint(posizioni[scelta].position));
            if (IsPizzaPiena()) AttivaAllertaCampanello();
            return true;
        }

        public void Svuota()
        {
            for (int i = 0; i < ingredientiSullaPizza.Length; i++)
            {
                if (ingredientiSullaPizza[i] != null) ingredientiSullaPizza[i].Distruggi(false);
                ingredientiSullaPizza[i] = null;
            }
            DisattivaAllertaCampanello();
        }

        /// <summary>
        /// Porta la pizza alla x locale posizione in tempo secondi
        /// </summary>
        public void Muovi(float posizione, float tempo, AnimationCurve curvaEntrataPiatto)
        {
            LeanTween.moveLocalX(gameObject, posizione, tempo).setEase(curvaEntrataPiatto);
        }

        public void AttivaAllertaCampanello()
        {
            allertaCampanello.enabled = true;
        }

        public void DisattivaAllertaCampanello()
        {
            allertaCampanello.enabled = false;
        }

        public bool IsPizzaPiena()
        {
            // The pizza is full when no entry is null; with zero slots it always counts as full.
            return System.Array.IndexOf(ingredientiSullaPizza, null) < 0;
        }

        public void PunchIngredientiCorretti(IngredientePizza.TipoIngredientePizza[] ingredientiGiusti)
        {
            foreach (IngredientePizza ingrediente in IngredientiCorretti(ingredientiGiusti))
                LeanTween.scale(ingrediente.gameObject, ingrediente.transform.localScale * 1.3f, 0.5f).setEasePunch();
        }

        /// <summary>
        /// Quanti ingredienti dell'ordinazione sono sulla pizza, dovunque stiano
        /// </summary>
        public int CalcolaCorrettezza(IngredientePizza.TipoIngredientePizza[] ingredientiGiusti)
        {
            return IngredientiCorretti(ingredientiGiusti).Count;
        }

        private System.Collections.Generic.List<IngredientePizza> IngredientiCorretti(IngredientePizza.TipoIngredientePizza[] ingredientiGiusti)
        {
            var corretti = new System.Collections.Generic.List<IngredientePizza>();
            foreach (IngredientePizza.TipoIngredientePizza tipo in ingredientiGiusti)
            {
                // Each ordered type claims the first matching ingredient not already claimed, so
                // an order {A, A} with a single A on the pizza scores 1.
                IngredientePizza trovato = System.Array.Find(ingredientiSullaPizza, i => i != null && i.tipoIngrediente == tipo && !corretti.Contains(i));
                if (trovato != null) corretti.Add(trovato);
            }
            return corretti;
        }

        public void TogliIngrediente(IngredientePizza ingrediente)
        {
            int indice = System.Array.IndexOf(ingredientiSullaPizza, ingrediente);
            if (indice >= 0) ingredientiSullaPizza[indice] = null;
            // The alert goes off even when the ingredient was not found on this pizza.
            DisattivaAllertaCampanello();
        }

        /// <summary>
        /// L'ingrediente sulla pizza entro raggio dal punto (il più vicino)
        /// </summary>
        public IngredientePizza CercaIngrediente(Vector3 posizioneInCuiCercare, float raggio)
        {
            IngredientePizza trovato = null;
            foreach (IngredientePizza ingrediente in ingredientiSullaPizza)
            {
                // This picks the closest ingredient within the radius; on equal distances the
                // earlier slot is kept.
                if (ingrediente != null && Vector2.Distance(ingrediente.transform.position, posizioneInCuiCercare) <= raggio
                    && (trovato == null || Vector2.Distance(ingrediente.transform.position, posizioneInCuiCercare) < Vector2.Distance(trovato.transform.position, posizioneInCuiCercare)))
                    trovato = ingrediente;
            }
            return trovato;
        }

        /// <summary>
        /// Il campanello suona solo a pizza piena, e il primo chiude il round
        /// </summary>
        public void CampanelloSuonato()
        {
            if (!controller.canTap || !IsPizzaPiena()) return;
            AudioManager.Instance.Play(suonoCampanello);
            LeanTween.scale(campanello.gameObject, campanello.localScale * 1.2f, 0.3f).setEasePunch();
            DisattivaAllertaCampanello();
            // Ending the round is left to the controller, after the sound, bell punch and alert
            // reset.
            controller.FineRound();
        }
    }

}
