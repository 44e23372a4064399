using UnityEngine;

namespace CalveNor.TalviDex.AirHockey
{
    [global::Il2CppDummyDll.TokenAttribute(Token = "0x200041E")]
    public class ControllerHockey : ControllerLivello
    {
        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F438", Offset = "0xA7F438", VA = "0xA7F438", Slot = "4")]
        public override void Start()
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F4E4", Offset = "0xA7F4E4", VA = "0xA7F4E4")]
        public void Punto(Giocatore giocatore)
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F5F0", Offset = "0xA7F5F0", VA = "0xA7F5F0")]
        public void Resetta()
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F774", Offset = "0xA7F774", VA = "0xA7F774")]
        public void PuckCollisione()
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xA7F83C", Offset = "0xA7F83C", VA = "0xA7F83C")]
        public ControllerHockey()
        {
        }

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190E")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x7C")]
        public Giocatore turno;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190F")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x80")]
        public Transform[] limitiCampo;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001910")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x88")]
        public Transform posizioneTurnoGiocatoreRosso;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001911")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x90")]
        public Transform posizioneTurnoGiocatoreBlu;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001912")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x98")]
        public Transform posizionePaddleRossoIniziale;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001913")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xA0")]
        public Transform posizionePaddleBluIniziale;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001914")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xA8")]
        public AudioClip suonoFischio;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001915")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xB0")]
        public Transform puck;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001916")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xB8")]
        [ReadOnly]
        public int collisioniMatch;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001917")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xBC")]
        public int collisioniMatchPerDifficoltaMinima;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001918")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xC0")]
        public HockeyPaddle paddleRosso;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001919")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0xC8")]
        public HockeyPaddle paddleBlu;
    }
}
