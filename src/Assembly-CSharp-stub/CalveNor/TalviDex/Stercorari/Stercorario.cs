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
        }

        [Token(Token = "0x60019C4")]
        [Address(RVA = "0x9975E4", Offset = "0x9975E4", VA = "0x9975E4")]
        public void Resetta()
        {
        }

        [Token(Token = "0x60019C5")]
        [Address(RVA = "0x9976E4", Offset = "0x9976E4", VA = "0x9976E4")]
        public void Update()
        {
        }

        [Token(Token = "0x60019C7")]
        [Address(RVA = "0x997CC8", Offset = "0x997CC8", VA = "0x997CC8")]
        public void OnTriggerStay2D(Collider2D collider)
        {
        }

        [Token(Token = "0x4001AC9")]
        [FieldOffset(Offset = "0x18")]
        public Giocatore giocatore;

        [Token(Token = "0x4001ACA")]
        [FieldOffset(Offset = "0x1C")]
        public float velocitaMovimento;

        [Token(Token = "0x4001ACB")]
        [FieldOffset(Offset = "0x20")]
        public float velocitaLerpRotazione;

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

        [Token(Token = "0x4001AE6")]
        [FieldOffset(Offset = "0xD8")]
        private Vector3 direzioneCPU;

        [Token(Token = "0x4001AE7")]
        [FieldOffset(Offset = "0xE4")]
        private bool isFolle;
    }
}
