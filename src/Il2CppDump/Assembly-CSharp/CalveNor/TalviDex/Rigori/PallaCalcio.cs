/*
 * Handles the ball's visuals and its save bounce during a penalty. LateUpdate places the shadow
 * from the growth value that ControllerRigori computes in Update, so it runs after that frame's
 * value is set. On the first contact during flight, it takes over from the controller: it ends the
 * flight, bounces the ball away from whatever it hit, and then calls CambiaTurno. Lanciata and
 * Ferma switch the trail on and off, and the controller calls them around each shot.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Rigori
{
    [global::Il2CppDummyDll.TokenAttribute(Token = "0x200041D")]
    public class PallaCalcio : MonoBehaviour
    {
        /// <summary>
        /// Example: offsetOmbra 0.5 and a growth of 0.8 put the shadow 0.4 units below the ball,
        /// and at growth 0 it sits under the ball.
        /// </summary>
        [global::Il2CppDummyDll.AddressAttribute(RVA = "0x89D84C", Offset = "0x89D84C", VA = "0x89D84C")]
        private void LateUpdate()
        {
            // L'ombra resta a terra: più la palla è alta (grande), più se ne stacca
            ombra.position = transform.position + Vector3.down * offsetOmbra * controllerLivello.percentualeIngrandimento;
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0x89D8E8", Offset = "0x89D8E8", VA = "0x89D8E8")]
        private void OnCollisionEnter2D(Collision2D collisione)
        {
            // Parata: la palla in volo che prende il portiere rimbalza via da lui, e il rigore è finito senza gol
            if (!controllerLivello.isLaunching) return;
            // Clearing isLaunching first makes any later contact in the same flight fall to the
            // guard above. It also stops Update from growing the ball further.
            controllerLivello.isLaunching = false;
            controllerLivello.isBouncing = true;
            // Cancels the tweens on the ball so the flight toward the target does not continue
            // alongside the bounce.
            LorrariaTween.Cancella(gameObject);
            AudioManager.Instance.Play(controllerLivello.suonoPalla[Random.Range(0, controllerLivello.suonoPalla.Length)]);
            // The push goes from the collider's center through the ball, so a hit on the keeper's
            // left sends it further left.
            Vector3 direzione = (transform.position - collisione.transform.position).normalized;
            // The ball travels potenzaRimbalzo units with a time value of potenzaRimbalzo over
            // velocitaRimbalzo, for example 2 / 4 = 0.5.
            LorrariaTween.Muovi(gameObject, transform.position + direzione * potenzaRimbalzo, potenzaRimbalzo / velocitaRimbalzo)
                .SetCurvaAnimazione(curvaAnimazioneRimbalzo)
                .SetOnComplete(() =>
                {
                    controllerLivello.isBouncing = false;
                    Ferma();
                    // No point is scored on this path; the turn simply passes once the bounce is
                    // over.
                    controllerLivello.CambiaTurno();
                });
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0x89DC40", Offset = "0x89DC40", VA = "0x89DC40")]
        public void Lanciata()
        {
            // La scia dietro la palla in volo
            trailRenderer.Clear();
            // Clearing first drops the previous shot's trail points, so the new trail starts at
            // the ball.
            trailRenderer.emitting = true;
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0x89DCFC", Offset = "0x89DCFC", VA = "0x89DCFC")]
        public void Ferma()
        {
            trailRenderer.emitting = false;
        }

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001907")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x18")]
        public ControllerRigori controllerLivello;

        /// <summary>
        /// Bounce distance in world units, also the numerator of the bounce's time value.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001908")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x20")]
        public float potenzaRimbalzo;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001909")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x24")]
        public float velocitaRimbalzo;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190A")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x28")]
        public float offsetOmbra;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190B")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x30")]
        public AnimationCurve curvaAnimazioneRimbalzo;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190C")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x38")]
        public TrailRenderer trailRenderer;

        /// <summary>
        /// Placed every LateUpdate relative to the ball, so its own position set elsewhere is
        /// overwritten.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190D")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x40")]
        public Transform ombra;
    }
}
