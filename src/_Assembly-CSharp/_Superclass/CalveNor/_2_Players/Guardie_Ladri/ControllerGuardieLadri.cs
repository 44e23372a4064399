using UnityEngine;

namespace CalveNor.TalviDex.GuardieLadri
{
    /// <summary>
    /// Fa correre un personaggio di Guardie e Ladri nella direzione di corsa, dentro il campo, e punta il cono di luce
    /// della sua torcia dove corre, aprendolo fino alla sua larghezza.
    /// </summary>
    public class ControllerGuardieLadri : MonoBehaviour
    {
        public float velocitaCorsa;
        public Box campo;

        public Transform conoLuce;
        public float larghezzaConoLuce;
        public float velocitaAperturaConoLuce;

        [ReadOnly] public Vector2 move;

        public void DirezioneCorsa(Vector2 direzione) => move = direzione;

        private void Update()
        {
            transform.position = campo.Clampa(transform.position + (Vector3)(move * velocitaCorsa * Time.deltaTime));

            if (conoLuce.gameObject.activeInHierarchy && move.sqrMagnitude > 0.01f) UpdateConoLuce(transform.rotation, move);
        }

        /// <summary>
        /// Il cono, ruotato da rotazione, punta verso direzione e si apre
        /// </summary>
        public void UpdateConoLuce(Quaternion rotazione, Vector3 direzione)
        {
            conoLuce.rotation = rotazione * Quaternion.Euler(0f, 0f, Mathf.Atan2(-direzione.x, direzione.y) * Mathf.Rad2Deg);

            Vector3 scala = conoLuce.localScale;
            scala.x = Mathf.MoveTowards(scala.x, larghezzaConoLuce, velocitaAperturaConoLuce * Time.deltaTime);
            conoLuce.localScale = scala;
        }
    }
}
