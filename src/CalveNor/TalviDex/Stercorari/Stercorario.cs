/*
 * Moves one beetle: each frame Update takes a direction, either from its joystick or, for the blue
 * beetle in CPU mode, from DirezioneCPU, and turns it into Rigidbody2D velocity, body facing, leg
 * animation, step sound and head sway. Speed drops while the beetle overlaps the dung's circle
 * collider, a flag that FixedUpdate clears and OnTriggerStay2D sets again each physics step. Start
 * stores the pose that Resetta restores and the full speed that Update falls back to.
 */
using Il2CppDummyDll;
using UnityEngine;

namespace CalveNor.TalviDex.Stercorari
{
    [Token(Token = "0x2000447")]
    public class Stercorario : MonoBehaviour
    {
        [Token(Token = "0x60019C3")]
        [Address(RVA = "0x997544", Offset = "0x997544", VA = "0x997544")]
        private void Start()
        {
            // Il posto e il verso da cui riparte a ogni punto, la sua velocità piena, il tempo alla prima follia della CPU
            posizioneIniziale = transform.position;
            // The facing lives on mesh rather than the root transform, so mesh's rotation is what
            // gets restored.
            rotazioneIniziale = mesh.rotation;
            velocitaIniziale = velocitaMovimento;
            // This first sane stretch is not scaled by difficulty, unlike the ones drawn later in
            // DirezioneCPU.
            timerFollia = Random.Range(intervalloFrequenzaFollia.x, intervalloFrequenzaFollia.y);
        }

        [Token(Token = "0x60019C4")]
        [Address(RVA = "0x9975E4", Offset = "0x9975E4", VA = "0x9975E4")]
        public void Resetta()
        {
            // Velocity and last direction are zeroed so the beetle neither drifts nor keeps
            // turning to its old heading; timerFollia is kept, so the CPU countdown carries on
            // across resets.
            transform.position = posizioneIniziale;
            mesh.rotation = rotazioneIniziale;
            myRigid.velocity = Vector2.zero;
            ultimaDirezioneJoystick = Vector2.zero;
            isFolle = false;
        }

        [Token(Token = "0x60019C5")]
        [Address(RVA = "0x9976E4", Offset = "0x9976E4", VA = "0x9976E4")]
        public void Update()
        {
            // Cammina dove punta il suo joystick (la CPU da sé), più piano mentre spinge lo sterco; a partita finita sta fermo
            deltaTime = Time.deltaTime;
            // Only the blue beetle can be CPU-driven, and DirezioneCPU relies on the deltaTime
            // cached just above.
            Vector2 direzione = controller.CPU && giocatore == Giocatore.Blu ? DirezioneCPU() : joystick.direzione;
            if (controller.vinto) direzione = Vector2.zero;
            velocitaMovimento = isToccandoSterco ? velocitaRidotta : velocitaIniziale;
            // ClampMagnitude keeps a partial tilt proportional: joystick (0.3, 0.4) has length 0.5
            // and gives half speed, while (0.6, 0.8) or a normalized CPU direction gives full
            // speed.
            myRigid.velocity = Vector2.ClampMagnitude(direzione, 1f) * velocitaMovimento;

            // Si gira verso dove va (fermo, resta girato verso l'ultima direzione)
            if (direzione != Vector2.zero) ultimaDirezioneJoystick = direzione;
            // ultimaDirezioneJoystick changes only on nonzero input, so after a release or a win
            // the beetle keeps turning toward its last heading.
            if (ultimaDirezioneJoystick != Vector2.zero)
            {
                // The minus 90 makes the mesh's +Y its front: heading (0,1) gives 90° − 90 = 0°,
                // heading (1,0) gives −90°.
                float angolo = Mathf.Atan2(ultimaDirezioneJoystick.y, ultimaDirezioneJoystick.x) * Mathf.Rad2Deg - 90f;
                // Each frame covers a fraction velocitaLerpRotazione × deltaTime of the remaining
                // turn, e.g. 10 × 0.02 = 0.2, clamped to 1, so the turn slows as it nears the
                // target.
                mesh.rotation = Quaternion.Lerp(mesh.rotation, Quaternion.Euler(0f, 0f, angolo), velocitaLerpRotazione * deltaTime);
            }

            // Camminando: le zampe e i passi a tempo con la velocità, la testa che dondola
            float velocita = myRigid.velocity.magnitude;
            isWalking = velocita > sogliaFermo;
            // At speed 2 with velocitaMassimaPassi 4 the legs run at half rate and the steps play
            // at half of volumePassiMassimo; at 4 or more both are full.
            animator.speed = Mathf.Clamp01(velocita / velocitaMassimaPassi);
            suonoPassi.volume = animator.speed * volumePassiMassimo;
            // Play and Stop are called only on a change of state, so the sound is not restarted
            // every frame.
            if (isWalking && !suonoPassi.isPlaying) suonoPassi.Play();
            else if (!isWalking && suonoPassi.isPlaying) suonoPassi.Stop();
            // The sway follows a sine of game time within ±angoloRotazioneTestaMassimo degrees and
            // snaps straight when the beetle stops.
            float angoloTesta = isWalking ? Mathf.Sin(Time.time * velocitaRotazioneTesta) * angoloRotazioneTestaMassimo : 0f;
            testa.localRotation = Quaternion.Euler(0f, 0f, angoloTesta);
        }

        /// <summary>
        /// La CPU va al punto dietro lo sterco, dalla parte opposta al suo traguardo, e così lo spinge verso il traguardo
        /// (se è dalla parte sbagliata, prima ci gira attorno);
        /// ogni tanto la prende la follia e per un po' cammina a caso: più è difficile, più di rado e più breve
        /// </summary>
        private Vector2 DirezioneCPU()
        {
            timerFollia -= deltaTime;
            if (timerFollia <= 0f)
            {
                // Each expiry flips between phases: a mad one lasts intervalloDurataFollia scaled
                // by difficoltaCalcolataInversa, a sane one intervalloFrequenzaFollia scaled by
                // difficoltaCalcolata.
                isFolle = !isFolle;
                Vector2 intervallo = isFolle ? intervalloDurataFollia : intervalloFrequenzaFollia;
                timerFollia = Random.Range(intervallo.x, intervallo.y) * (isFolle ? controller.difficoltaCalcolataInversa : controller.difficoltaCalcolata);
                // A fresh random unit heading is drawn on every switch; it is held through the mad
                // phase and ignored once sane.
                direzioneCPU = Random.insideUnitCircle.normalized;
            }
            if (isFolle) return direzioneCPU;

            Vector3 letame = controller.letame.transform.position;
            // dietro points from the finish line to the dung, so the target sits past the dung:
            // line at (0,0), dung at (0,5), scartoDistanzaLetame 1 gives target (0,6).
            Vector3 dietro = (letame - controller.lineaTraguardoBlu.position).normalized;
            posizioneDaRaggiungere = letame + dietro * scartoDistanzaLetame;
            // Dalla parte sbagliata dello sterco ci gira attorno, dal suo lato
            Vector3 lato = Vector3.Cross(dietro, Vector3.forward);
            // A negative dot means the beetle is between dung and line; at (−1,3), lato =
            // Cross((0,1,0),(0,0,1)) = (1,0,0), the side dot is −1, so the target moves to (−2,6);
            // Mathf.Sign(0) is 1, so a beetle dead in line detours to +lato.
            if (Vector3.Dot(transform.position - letame, dietro) < 0)
                posizioneDaRaggiungere += lato * (Mathf.Sign(Vector3.Dot(transform.position - letame, lato)) * scartoDistanzaLetame * 2f);
            // Normalized, so the CPU always asks for full speed; the z part is dropped when
            // returned as Vector2.
            direzioneCPU = (posizioneDaRaggiungere - transform.position).normalized;
            return direzioneCPU;
        }

        private void FixedUpdate()
        {
            // FixedUpdate runs before each physics step and its trigger callbacks, so the flag
            // stays true only if the dung overlapped in the latest step.
            isToccandoSterco = false;
        }

        [Token(Token = "0x60019C7")]
        [Address(RVA = "0x997CC8", Offset = "0x997CC8", VA = "0x997CC8")]
        public void OnTriggerStay2D(Collider2D collider)
        {
            // Only the dung's circle collider counts; other triggers leave the flag as it is.
            if (collider == controller.letame.colliderCerchio) isToccandoSterco = true;
        }

        [Token(Token = "0x4001AC9")]
        [FieldOffset(Offset = "0x18")]
        public Giocatore giocatore;

        /// <summary>
        /// Overwritten each Update with velocitaIniziale or velocitaRidotta, so the inspector value
        /// matters only until Start copies it.
        /// </summary>
        [Token(Token = "0x4001ACA")]
        [FieldOffset(Offset = "0x1C")]
        public float velocitaMovimento;

        [Token(Token = "0x4001ACB")]
        [FieldOffset(Offset = "0x20")]
        public float velocitaLerpRotazione;

        /// <summary>
        /// Sets both how far past the dung the CPU aims and, doubled, the sideways detour.
        /// </summary>
        [Token(Token = "0x4001ACC")]
        [FieldOffset(Offset = "0x24")]
        public float scartoDistanzaLetame;

        [Token(Token = "0x4001ACD")]
        [FieldOffset(Offset = "0x28")]
        public float velocitaRidotta;

        [Token(Token = "0x4001ACE")]
        [FieldOffset(Offset = "0x2C")]
        public float sogliaFermo;

        [Token(Token = "0x4001ACF")]
        [FieldOffset(Offset = "0x30")]
        public float velocitaMassimaPassi;

        [Token(Token = "0x4001AD0")]
        [FieldOffset(Offset = "0x34")]
        public float volumePassiMassimo;

        [Token(Token = "0x4001AD1")]
        [FieldOffset(Offset = "0x38")]
        public float angoloRotazioneTestaMassimo;

        [Token(Token = "0x4001AD2")]
        [FieldOffset(Offset = "0x3C")]
        public float velocitaRotazioneTesta;

        /// <summary>
        /// Range in seconds, x to y, for Random.Range before difficulty scaling.
        /// </summary>
        [Token(Token = "0x4001AD3")]
        [FieldOffset(Offset = "0x40")]
        public Vector2 intervalloDurataFollia;

        [Token(Token = "0x4001AD4")]
        [FieldOffset(Offset = "0x48")]
        public Vector2 intervalloFrequenzaFollia;

        [Token(Token = "0x4001AD5")]
        [FieldOffset(Offset = "0x50")]
        public bool isToccandoSterco;

        [Token(Token = "0x4001AD6")]
        [FieldOffset(Offset = "0x58")]
        public Animator animator;

        [Token(Token = "0x4001AD7")]
        [FieldOffset(Offset = "0x60")]
        public Transform mesh;

        [Token(Token = "0x4001AD8")]
        [FieldOffset(Offset = "0x68")]
        public Transform testa;

        [Token(Token = "0x4001AD9")]
        [FieldOffset(Offset = "0x70")]
        public Transform container;

        [Token(Token = "0x4001ADA")]
        [FieldOffset(Offset = "0x78")]
        public ControllerStercorari controller;

        [Token(Token = "0x4001ADB")]
        [FieldOffset(Offset = "0x80")]
        public AudioSource suonoPassi;

        [Token(Token = "0x4001ADC")]
        [FieldOffset(Offset = "0x88")]
        public JoystickMobile joystick;

        [Token(Token = "0x4001ADD")]
        [FieldOffset(Offset = "0x90")]
        public Rigidbody2D myRigid;

        [Token(Token = "0x4001ADE")]
        [FieldOffset(Offset = "0x98")]
        private float deltaTime;

        [Token(Token = "0x4001ADF")]
        [FieldOffset(Offset = "0x9C")]
        private bool isWalking;

        [Token(Token = "0x4001AE0")]
        [FieldOffset(Offset = "0xA0")]
        private Vector3 posizioneIniziale;

        [Token(Token = "0x4001AE1")]
        [FieldOffset(Offset = "0xAC")]
        private Quaternion rotazioneIniziale;

        [Token(Token = "0x4001AE2")]
        [FieldOffset(Offset = "0xBC")]
        private Vector3 posizioneDaRaggiungere;

        [Token(Token = "0x4001AE3")]
        [FieldOffset(Offset = "0xC8")]
        private Vector2 ultimaDirezioneJoystick;

        [Token(Token = "0x4001AE4")]
        [FieldOffset(Offset = "0xD0")]
        private float velocitaIniziale;

        [Token(Token = "0x4001AE5")]
        [FieldOffset(Offset = "0xD4")]
        private float timerFollia;

        /// <summary>
        /// Kept between calls so a mad phase holds one heading.
        /// </summary>
        [Token(Token = "0x4001AE6")]
        [FieldOffset(Offset = "0xD8")]
        private Vector3 direzioneCPU;

        /// <summary>
        /// Resetta clears this but leaves timerFollia running.
        /// </summary>
        [Token(Token = "0x4001AE7")]
        [FieldOffset(Offset = "0xE4")]
        private bool isFolle;
    }
}
