using UnityEngine;

namespace CalveNor.TalviDex.Rigori
{
    [global::Il2CppDummyDll.TokenAttribute(Token = "0x200041D")]
    public class PallaCalcio : MonoBehaviour
    {
        [global::Il2CppDummyDll.AddressAttribute(RVA = "0x89D84C", Offset = "0x89D84C", VA = "0x89D84C")]
        private void LateUpdate()
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0x89D8E8", Offset = "0x89D8E8", VA = "0x89D8E8")]
        private void OnCollisionEnter2D(Collision2D collisione)
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0x89DC40", Offset = "0x89DC40", VA = "0x89DC40")]
        public void Lanciata()
        {
        }

        [global::Il2CppDummyDll.AddressAttribute(RVA = "0x89DCFC", Offset = "0x89DCFC", VA = "0x89DCFC")]
        public void Ferma()
        {
        }

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x4001907")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x18")]
        public ControllerRigori controllerLivello;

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

        [global::Il2CppDummyDll.TokenAttribute(Token = "0x400190D")]
        [global::Il2CppDummyDll.FieldOffsetAttribute(Offset = "0x40")]
        public Transform ombra;
    }
}
