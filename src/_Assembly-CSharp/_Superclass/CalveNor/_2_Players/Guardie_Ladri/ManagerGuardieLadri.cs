using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.GuardieLadri
{
    /// <summary>
    /// Guardie e Ladri: un giocatore è la guardia, con la torcia, l'altro il ladro, che raccoglie le monete. Il ladro preso
    /// nel fascio di luce fuori dall'ombra dà il punto alla guardia, raccolte tutte le monete il punto è del ladro; poi i
    /// ruoli si scambiano, i personaggi tornano al loro posto e le monete al loro.
    /// </summary>
    public class ManagerGuardieLadri : ControllerLivello
    {
        public PersonaggioGuardieLadri personaggioRosso;
        public PersonaggioGuardieLadri personaggioBlu;
        public Transform spawnRosso;
        public Transform spawnBlu;

        public GameObject moneta;
        public Transform[] posizioniMonete;

        [Tooltip("Secondi tra un punto e il round seguente")]
        public float tempoAttesa;

        [ReadOnly] public int MoneteTotali;
        private bool roundFinito;

        private readonly List<GameObject> monete = new List<GameObject>();

        public override void Inizializza()
        {
            base.Inizializza();
            personaggioBlu.CPU = CPU;
            NuovoRound(PersonaggioGuardieLadri.TipoGuardieLadri.Guardia);
        }

        /// <summary>
        /// Le monete tornano tutte al loro posto, il Rosso prende il ruolo dato e il Blu l'altro
        /// </summary>
        public void NuovoRound(PersonaggioGuardieLadri.TipoGuardieLadri ruoloRosso)
        {
            foreach (GameObject vecchia in monete) Destroy(vecchia);
            monete.Clear();
            foreach (Transform posizione in posizioniMonete)
            {
                GameObject nuova = Instantiate(moneta, posizione.position, Quaternion.identity, transform);
                nuova.SetActive(true);
                monete.Add(nuova);
            }
            MoneteTotali = posizioniMonete.Length;

            LeanTween.cancel(personaggioRosso.gameObject);
            LeanTween.cancel(personaggioBlu.gameObject);
            personaggioRosso.ImpostaPersonaggio(ruoloRosso);
            personaggioBlu.ImpostaPersonaggio(personaggioRosso.RuoloInverso());
            roundFinito = false;
        }

        /// <summary>
        /// Il personaggio torna al punto di partenza del suo giocatore, con la torcia spenta e girata come quel punto
        /// </summary>
        public void PosizioneSpawn(PersonaggioGuardieLadri personaggio)
        {
            Transform spawn = personaggio == personaggioRosso ? spawnRosso : spawnBlu;
            personaggio.transform.position = spawn.position;
            personaggio.fascioLuce.transform.rotation = spawn.rotation;

            Vector3 scala = personaggio.fascioLuce.transform.localScale;
            scala.x = 0;
            personaggio.fascioLuce.transform.localScale = scala;
        }

        private void Update()
        {
            if (!inizializzato || vinto || roundFinito) return;

            PersonaggioGuardieLadri ladro = personaggioRosso.ruolo == PersonaggioGuardieLadri.TipoGuardieLadri.Ladro ? personaggioRosso : personaggioBlu;
            bool preso = ladro.isColpitoDalFascio && !ladro.isInOmbra;
            if (!preso && MoneteTotali > 0) return;

            // Il punto è della guardia se ha preso il ladro, del ladro se ha raccolto tutte le monete
            roundFinito = true;
            bool puntoAlRosso = preso != (ladro == personaggioRosso);
            if (!AumentaPunteggioGiocatore(puntoAlRosso ? Giocatore.Rosso : Giocatore.Blu, tempoAttesaVittoria: tempoAttesa))
                LeanTween.delayedCall(gameObject, tempoAttesa, () => NuovoRound(personaggioRosso.RuoloInverso()));
        }
    }
}
