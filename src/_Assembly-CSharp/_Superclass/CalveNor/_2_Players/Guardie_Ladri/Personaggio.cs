using UnityEngine;

namespace CalveNor.TalviDex.GuardieLadri
{
    /// <summary>
    /// Il personaggio mosso dal joystick del suo giocatore: la direzione in cui va (lunga al più 1) e se il giocatore lo
    /// sta muovendo; e la sua moneta, testa o croce, rilanciata ogni tempoLancio secondi. Lo usano Guardie e Ladri e KingYard.
    /// </summary>
    public class Personaggio : MonoBehaviour
    {
        public enum TestaCroce
        {
            Testa,
            Croce,
        }

        public Joystick joystick;
        public float tempoLancio = 1f;

        [ReadOnly] public TestaCroce tocco;
        [ReadOnly] public bool isMoving;
        [ReadOnly] public Vector2 direzione;

        private float timerLancio;

        private void Update()
        {
            timerLancio += Time.deltaTime;
            if (timerLancio >= tempoLancio)
            {
                timerLancio = 0f;
                tocco = Random.value < 0.5f ? TestaCroce.Testa : TestaCroce.Croce;
            }

            // Senza joystick (la CPU) la direzione la decide chi muove il personaggio
            if (joystick == null) return;

            isMoving = joystick.premuto;
            direzione = joystick.direzione / Vector2.Distance(joystick.distanzaMassima.position, joystick.transform.position);
        }
    }
}
