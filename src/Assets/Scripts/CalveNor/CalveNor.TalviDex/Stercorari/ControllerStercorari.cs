using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CalveNor.TalviDex.Stercorari
{

    public class ControllerStercorari : ControllerLivello
    {
        public Stercorario stercorarioRosso;
        public Stercorario stercorarioBlu;
        public PallinaLetame letame;

        public AudioClip suonoFischio;

        public Transform lineaTraguardoRossa;
        public Transform lineaTraguardoBlu;

        bool isResettandoMatch;

        public override void Inizializza()
        {
            base.Inizializza();
            ResettaMatch();
        }

        /// <summary>
        /// Lo sterco oltre la linea del traguardo Rossa (quella che il Rosso, in basso, raggiunge in alto) è un punto del
        /// Rosso, oltre quella Blu del Blu
        /// </summary>
        void Update()
        {
            // While resetting, the ball stays past the line for a second. This guard stops it
            // scoring again every frame.
            if (!inizializzato || vinto || isResettandoMatch) return;
            // Points from the Blue line towards the Red one, so the check works whatever the
            // field's orientation.
            Vector3 versoRosso = lineaTraguardoRossa.position - lineaTraguardoBlu.position;
            // A positive projection past the Red line, or a negative one behind the Blue line,
            // scores. Anywhere between the lines scores nothing.
            if (Vector3.Dot(letame.transform.position - lineaTraguardoRossa.position, versoRosso) > 0) Punto(Giocatore.Rosso);
            else if (Vector3.Dot(letame.transform.position - lineaTraguardoBlu.position, versoRosso) < 0) Punto(Giocatore.Blu);
        }

        public void Punto(Giocatore giocatore)
        {
            AumentaPunteggioGiocatore(giocatore, 1, true, null, 1f);
            ResettaMatch();
        }

        public void ResettaMatch()
        {
            StartCoroutine(ResettaMatchCoroutine());
        }

        IEnumerator ResettaMatchCoroutine()
        {
            // Lo sterco sparisce; dopo un attimo, se la partita non è finita, tutti al loro posto e al fischio si riparte
            isResettandoMatch = true;
            // Inizializza also comes through here, so the first match starts with the same pause
            // and whistle.
            letame.Blocca();
            yield return new WaitForSeconds(1f);
            // After a win the flag stays set, and Update stays idle.
            if (vinto) yield break;
            stercorarioRosso.Resetta();
            stercorarioBlu.Resetta();
            letame.Resetta();
            AudioManager.Instance.Play(suonoFischio);
            // Resetta leaves physics off, so the ball only moves from the whistle on.
            letame.myRigidbody.simulated = true;
            isResettandoMatch = false;

            yield return null;
        }
    }
}
