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

        public void Punto(Giocatore giocatore)
        {
            ResettaMatch();
        }

        public void ResettaMatch()
        {
            StartCoroutine(ResettaMatchCoroutine());
        }

        IEnumerator ResettaMatchCoroutine()
        {

            yield return null;
        }
    }
}
