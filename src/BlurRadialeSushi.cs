/*
 * Turns a speed-effect sprite on and off from a rotation script's velocity.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Sushi
{
    public class BlurRadialeSushi : MonoBehaviour
    {
        public Rotazione scriptRotazione;

        public SpriteRenderer spriteEffettoVelocita;

        public float rotazioneMinimaPerEffetto;

        public float rotazioneMassimaPerEffetto;

        public void Update()
        {
            // Between the two thresholds neither test matches, so the sprite keeps its previous
            // state, which prevents flicker near a single cutoff.
            if (this.scriptRotazione.velocita <= this.rotazioneMinimaPerEffetto)
            {
                this.spriteEffettoVelocita.enabled = false;
            }
            if (this.scriptRotazione.velocita >= this.rotazioneMassimaPerEffetto)
            {
                this.spriteEffettoVelocita.enabled = true;
            }
        }
    }
}
