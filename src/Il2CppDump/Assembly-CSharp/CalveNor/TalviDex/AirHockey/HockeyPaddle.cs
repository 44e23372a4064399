/*
 * Moves one air hockey paddle by setting its Rigidbody2D velocity. A human paddle follows the
 * finger that grabbed it, through OnPress, OnKeep and OnRelease. In CPU games the Blu paddle
 * steers itself each physics step toward the puck or back to its start point. Both paths end in
 * Segui, which keeps the target inside the paddle's own half of limitiCampo. Start must run before
 * FixedUpdate reads puck, which it copies from the controller, and ControllerHockey reads
 * raggioPaddle and this paddle's velocity for its puck collisions.
 */
using UnityEngine;

namespace CalveNor.TalviDex.AirHockey
{
    [global::Il2CppDummyDll.TokenAttribute(Token = "0x200041F")]
    public class HockeyPaddle : MonoBehaviour
    {
        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC5E28", Offset = "0xAC5E28", VA = "0xAC5E28")]
        private void Start()
        {
            myRigidbody = GetComponent<Rigidbody2D>();
            // The puck Transform is copied from the controller once, so both scripts work on the
            // same object.
            puck = controllerLivello.puck;
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC5EA4", Offset = "0xAC5EA4", VA = "0xAC5EA4")]
        public void OnPress(Tocco tocco)
        {
            // La racchetta della CPU non si prende col dito
            if (controllerLivello.CPU && giocatore == Giocatore.Blu) return;
            preso = true;
            // Only the touch stored here can move the paddle afterwards, so a second finger
            // landing elsewhere does not take it over.
            toccoCheHaPremuto = tocco;
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC5EC0", Offset = "0xAC5EC0", VA = "0xAC5EC0")]
        private void FixedUpdate()
        {
            // La CPU (il Blu) va sul puck quando è nella sua metà campo, altrimenti torna in porta; più svelta quanto più è difficile
            if (!controllerLivello.CPU || giocatore != Giocatore.Blu) return;
            // Midpoint of the field's y range, with Blu playing the upper half. Example: limits at
            // y -5 and 5 give 0, so a puck at y 1 is chased and one at y -1 sends the paddle home.
            bool nellaSuaMeta = puck.position.y > (controllerLivello.limitiCampo[0].position.y + controllerLivello.limitiCampo[1].position.y) / 2;
            // The CPU speed factor scales with difficoltaCalcolata: velocitaLerp 10,
            // modificatoreLerpCPU 0.5 and difficulty 0.6 give 3.
            Segui(nellaSuaMeta ? puck.position : controllerLivello.posizionePaddleBluIniziale.position,
                velocitaLerp * modificatoreLerpCPU * controllerLivello.difficoltaCalcolata);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC6108", Offset = "0xAC6108", VA = "0xAC6108")]
        public void OnKeep(Tocco tocco)
        {
            // Ignored unless this is the touch that pressed; pointOnClipPlane becomes the target,
            // with z dropped when it is converted to Vector2.
            if (preso && tocco == toccoCheHaPremuto) Segui(tocco.pointOnClipPlane, velocitaLerp);
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC6380", Offset = "0xAC6380", VA = "0xAC6380")]
        public void OnRelease(Tocco tocco)
        {
            if (tocco != toccoCheHaPremuto) return;
            preso = false;
            toccoCheHaPremuto = null;
            // Zeroing the velocity stops the paddle where it was released; without it, the
            // Rigidbody2D would keep the last velocity that Segui set.
            myRigidbody.velocity = Vector2.zero;
        }

        /// <summary>
        /// Va verso il bersaglio tenuto dentro la metà campo del giocatore (il Rosso in basso, il Blu in alto) con un lerp:
        /// ogni secondo copre velocita volte la distanza che resta
        /// </summary>
        private void Segui(Vector2 bersaglio, float velocita)
        {
            Vector2 minimo = controllerLivello.limitiCampo[0].position, massimo = controllerLivello.limitiCampo[1].position;
            float centro = (minimo.y + massimo.y) / 2;
            // The radius margin keeps the whole paddle inside the side walls, not just its center.
            bersaglio.x = Mathf.Clamp(bersaglio.x, minimo.x + raggioPaddle, massimo.x - raggioPaddle);
            // With limits at y -5 and 5 and raggioPaddle 0.5, Rosso's target y is clamped to
            // -4.5..-0.5 and Blu's to 0.5..4.5, so neither target crosses the center line.
            bersaglio.y = giocatore == Giocatore.Rosso
                ? Mathf.Clamp(bersaglio.y, minimo.y + raggioPaddle, centro - raggioPaddle)
                : Mathf.Clamp(bersaglio.y, centro + raggioPaddle, massimo.y - raggioPaddle);
            // The velocity is proportional to the remaining gap: 2 units away at velocita 10 gives
            // 20 units per second, and it shrinks as the paddle closes in.
            myRigidbody.velocity = (bersaglio - myRigidbody.position) * velocita;
        }

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400191A")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x18")]
        public Giocatore giocatore;

        /// <summary>
        /// Used here for clamping and by ControllerHockey as the paddle's hit radius against the
        /// puck.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400191B")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x1C")]
        public float raggioPaddle;

        /// <summary>
        /// Follow factor for a finger-driven paddle; the CPU path multiplies it by
        /// modificatoreLerpCPU and the difficulty.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400191C")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x20")]
        public float velocitaLerp;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400191D")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x24")]
        public float modificatoreLerpCPU;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400191E")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x28")]
        public ControllerHockey controllerLivello;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400191F")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x30")]
        private Rigidbody2D myRigidbody;

        /// <summary>
        /// True from an accepted OnPress until OnRelease from the same touch.
        /// </summary>
        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001920")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x38")]
        private bool preso;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001921")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x40")]
        private Transform puck;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001922")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x48")]
        private Tocco toccoCheHaPremuto;
    }
}
