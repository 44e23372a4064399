using UnityEngine;

namespace CalveNor.TalviDex.AirHockey
{
    [global::Il2CppDummyDll.TokenAttribute(Token = "0x200041F")]
    public class HockeyPaddle : MonoBehaviour
    {
        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC5E28", Offset = "0xAC5E28", VA = "0xAC5E28")]
        private void Start()
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC5EA4", Offset = "0xAC5EA4", VA = "0xAC5EA4")]
        public void OnPress(Tocco tocco)
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC5EC0", Offset = "0xAC5EC0", VA = "0xAC5EC0")]
        private void FixedUpdate()
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC6108", Offset = "0xAC6108", VA = "0xAC6108")]
        public void OnKeep(Tocco tocco)
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0xAC6380", Offset = "0xAC6380", VA = "0xAC6380")]
        public void OnRelease(Tocco tocco)
        {
        }

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400191A")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x18")]
        public Giocatore giocatore;

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400191B")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x1C")]
        public float raggioPaddle;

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
