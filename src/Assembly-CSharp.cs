using System.Collections;
using Il2CppDummyDll;
using UnityEngine;

namespace CalveNor.TalviDex.Robot
{
	[TokenAttribute(Token = "0x2000468")]
	public class TorrettaCannone : MonoBehaviour
	{
		[TokenAttribute(Token = "0x4001C41"), FieldOffsetAttribute(Offset = "0x18"), AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5CBE7C", Offset = "0x5CBE7C")]
		public float sogliaSparo;
		[TokenAttribute(Token = "0x4001C42"), FieldOffsetAttribute(Offset = "0x20"), AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5CBEB4", Offset = "0x5CBEB4")]
		public ControllerRobotArena controller;
		[TokenAttribute(Token = "0x4001C43"), FieldOffsetAttribute(Offset = "0x28")]
		public Transform mesh;
		[TokenAttribute(Token = "0x4001C44"), FieldOffsetAttribute(Offset = "0x30")]
		public GameObject prefabProiettile;
		[TokenAttribute(Token = "0x4001C45"), FieldOffsetAttribute(Offset = "0x38")]
		public SquashStretch squash;
		[TokenAttribute(Token = "0x4001C46"), FieldOffsetAttribute(Offset = "0x40")]
		public Transform boccaCannone;
		[TokenAttribute(Token = "0x4001C47"), FieldOffsetAttribute(Offset = "0x48")]
		public AudioClip suonoCannone;
		[TokenAttribute(Token = "0x4001C48"), FieldOffsetAttribute(Offset = "0x50")]
		private float timerSparo;
		[TokenAttribute(Token = "0x4001C49"), FieldOffsetAttribute(Offset = "0x54")]
		private bool isAcceso;
		[TokenAttribute(Token = "0x4001C4A"), FieldOffsetAttribute(Offset = "0x55")]
		private bool isAnimando;
		[TokenAttribute(Token = "0x4001C4B"), FieldOffsetAttribute(Offset = "0x56"), SerializeField, AttributeAttribute(Name = "EnableIf", RVA = "0x5CBEEC", Offset = "0x5CBEEC"), AttributeAttribute(Name = "ButtonInspector", RVA = "0x5CBEEC", Offset = "0x5CBEEC")]
		private bool inspector_bottone_8;

		[TokenAttribute(Token = "0x6001AAD"), AddressAttribute(RVA = "0x935DEC", Offset = "0x935DEC", VA = "0x935DEC")]
		private bool IsPlaying() { return false; }

		[TokenAttribute(Token = "0x6001AAE"), AddressAttribute(RVA = "0x935DF4", Offset = "0x935DF4", VA = "0x935DF4")]
		public void Inizializza(ControllerRobotArena controller, TorrettaLaser.TipoLaser tipoLaser) { }

		[TokenAttribute(Token = "0x6001AAF"), AddressAttribute(RVA = "0x935EBC", Offset = "0x935EBC", VA = "0x935EBC")]
		private void Update() { }

		[TokenAttribute(Token = "0x6001AB0"), AddressAttribute(RVA = "0x935E84", Offset = "0x935E84", VA = "0x935E84")]
		public void Accendi() { }

		[TokenAttribute(Token = "0x6001AB1"), AddressAttribute(RVA = "0x936088", Offset = "0x936088", VA = "0x936088"), AttributeAttribute(Name = "IteratorStateMachineAttribute", RVA = "0x5DAD4C", Offset = "0x5DAD4C")]
		private IEnumerator AccendiCoroutine() { return null; }

		[TokenAttribute(Token = "0x6001AB2"), AddressAttribute(RVA = "0x9360F4", Offset = "0x9360F4", VA = "0x9360F4")]
		public void Spegni() { }

		[TokenAttribute(Token = "0x6001AB3"), AddressAttribute(RVA = "0x93612C", Offset = "0x93612C", VA = "0x93612C"), AttributeAttribute(Name = "IteratorStateMachineAttribute", RVA = "0x5DADAC", Offset = "0x5DADAC")]
		private IEnumerator SpegniCoroutine() { return null; }

		[TokenAttribute(Token = "0x6001AB4"), AddressAttribute(RVA = "0x935F20", Offset = "0x935F20", VA = "0x935F20")]
		public void Spara() { }

		[TokenAttribute(Token = "0x2000469")]
		public enum TipoCannone
		{
			[TokenAttribute(Token = "0x4001C4D")]
			FissoAlto = 0,
			[TokenAttribute(Token = "0x4001C4E")]
			FissoBasso = 1,
			[TokenAttribute(Token = "0x4001C4F")]
			MobileAlto = 2,
			[TokenAttribute(Token = "0x4001C50")]
			MobileBasso = 3,
			[TokenAttribute(Token = "0x4001C51")]
			OscillanteAlto = 4,
			[TokenAttribute(Token = "0x4001C52")]
			OscillanteBasso = 5,
		}
	}

	[TokenAttribute(Token = "0x200046C")]
	public class TorrettaLaser : MonoBehaviour
	{
		[TokenAttribute(Token = "0x4001C59"), FieldOffsetAttribute(Offset = "0x18"), AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5CBF7C", Offset = "0x5CBF7C")]
		public bool mobile;
		[TokenAttribute(Token = "0x4001C5A"), FieldOffsetAttribute(Offset = "0x1C")]
		public float scalaMassimaRaggio;
		[TokenAttribute(Token = "0x4001C5B"), FieldOffsetAttribute(Offset = "0x20")]
		public float velocitaAccensione;
		[TokenAttribute(Token = "0x4001C5C"), FieldOffsetAttribute(Offset = "0x24")]
		public float tempoAcceso;
		[TokenAttribute(Token = "0x4001C5D"), FieldOffsetAttribute(Offset = "0x28")]
		public float tempoSpento;
		[TokenAttribute(Token = "0x4001C5E"), FieldOffsetAttribute(Offset = "0x30")]
		public AnimationCurve curvaAnimazioneEntrataPallinaFinale;
		[TokenAttribute(Token = "0x4001C5F"), FieldOffsetAttribute(Offset = "0x38")]
		public AnimationCurve curvaAnimazioneUscitaPallinaFinale;
		[TokenAttribute(Token = "0x4001C60"), FieldOffsetAttribute(Offset = "0x40")]
		public AnimationCurve curvaAnimazioneEntrataRaggio;
		[TokenAttribute(Token = "0x4001C61"), FieldOffsetAttribute(Offset = "0x48")]
		public AnimationCurve curvaAnimazioneUscitaRaggio;
		[TokenAttribute(Token = "0x4001C62"), FieldOffsetAttribute(Offset = "0x50"), AttributeAttribute(Name = "HeaderAttribute", RVA = "0x5CBFB4", Offset = "0x5CBFB4")]
		public ControllerRobotArena controller;
		[TokenAttribute(Token = "0x4001C63"), FieldOffsetAttribute(Offset = "0x58")]
		public Transform raggio;
		[TokenAttribute(Token = "0x4001C64"), FieldOffsetAttribute(Offset = "0x60")]
		public Transform pallinaFinale;
		[TokenAttribute(Token = "0x4001C65"), FieldOffsetAttribute(Offset = "0x68")]
		public Transform posizioneFinaleRaggio;
		[TokenAttribute(Token = "0x4001C66"), FieldOffsetAttribute(Offset = "0x70")]
		public Animation animazione;
		[TokenAttribute(Token = "0x4001C67"), FieldOffsetAttribute(Offset = "0x78")]
		public AnimationClip animazioneEntrata;
		[TokenAttribute(Token = "0x4001C68"), FieldOffsetAttribute(Offset = "0x80")]
		public AnimationClip animazioneUscita;
		[TokenAttribute(Token = "0x4001C69"), FieldOffsetAttribute(Offset = "0x88")]
		public Shaker shaker;
		[TokenAttribute(Token = "0x4001C6A"), FieldOffsetAttribute(Offset = "0x90")]
		public ParticleSystem particelle;
		[TokenAttribute(Token = "0x4001C6B"), FieldOffsetAttribute(Offset = "0x98")]
		public AudioClip suonoShot;
		[TokenAttribute(Token = "0x4001C6C"), FieldOffsetAttribute(Offset = "0xA0")]
		public AudioSource suonoLoop;
		[TokenAttribute(Token = "0x4001C6D"), FieldOffsetAttribute(Offset = "0xA8")]
		public AudioClip suonoRicarica;
		[TokenAttribute(Token = "0x4001C6E"), FieldOffsetAttribute(Offset = "0xB0"), SerializeField, AttributeAttribute(Name = "ButtonInspector", RVA = "0x5CBFEC", Offset = "0x5CBFEC"), AttributeAttribute(Name = "EnableIf", RVA = "0x5CBFEC", Offset = "0x5CBFEC")]
		private bool inspector_bottone_8;
		[TokenAttribute(Token = "0x4001C6F"), FieldOffsetAttribute(Offset = "0xB1"), SerializeField, AttributeAttribute(Name = "EnableIf", RVA = "0x5CC07C", Offset = "0x5CC07C"), AttributeAttribute(Name = "ButtonInspector", RVA = "0x5CC07C", Offset = "0x5CC07C")]
		private bool inspector_bottone_2;
		[TokenAttribute(Token = "0x4001C70"), FieldOffsetAttribute(Offset = "0xB2")]
		private bool isAnimating;
		[TokenAttribute(Token = "0x4001C71"), FieldOffsetAttribute(Offset = "0xB3")]
		private bool isAcceso;

		[TokenAttribute(Token = "0x6001AC2"), AddressAttribute(RVA = "0x9361A0", Offset = "0x9361A0", VA = "0x9361A0")]
		private bool IsPlaying() { return false; }

		[TokenAttribute(Token = "0x6001AC3"), AddressAttribute(RVA = "0x9361A8", Offset = "0x9361A8", VA = "0x9361A8")]
		public void Inizializza(ControllerRobotArena controller, TipoLaser tipoLaser) { }

		[TokenAttribute(Token = "0x6001AC4"), AddressAttribute(RVA = "0x93627C", Offset = "0x93627C", VA = "0x93627C")]
		private void OnEnable() { }

		[TokenAttribute(Token = "0x6001AC5"), AddressAttribute(RVA = "0x936230", Offset = "0x936230", VA = "0x936230")]
		public void Accendi() { }

		[TokenAttribute(Token = "0x6001AC6"), AddressAttribute(RVA = "0x936298", Offset = "0x936298", VA = "0x936298"), AttributeAttribute(Name = "IteratorStateMachineAttribute", RVA = "0x5DAEAC", Offset = "0x5DAEAC")]
		private IEnumerator AccendiCoroutine() { return null; }

		[TokenAttribute(Token = "0x6001AC7"), AddressAttribute(RVA = "0x936304", Offset = "0x936304", VA = "0x936304")]
		public void Spegni() { }

		[TokenAttribute(Token = "0x6001AC8"), AddressAttribute(RVA = "0x936350", Offset = "0x936350", VA = "0x936350"), AttributeAttribute(Name = "IteratorStateMachineAttribute", RVA = "0x5DAF0C", Offset = "0x5DAF0C")]
		private IEnumerator SpegniCoroutine() { return null; }

		[TokenAttribute(Token = "0x200046D")]
		public enum TipoLaser
		{
			[TokenAttribute(Token = "0x4001C73")]
			MovibileAlto = 0,
			[TokenAttribute(Token = "0x4001C74")]
			MovibileBasso = 1,
			[TokenAttribute(Token = "0x4001C75")]
			DiagonaleAlto = 2,
			[TokenAttribute(Token = "0x4001C76")]
			DiagonaleBasso = 3,
			[TokenAttribute(Token = "0x4001C77")]
			DiagonaleAltoDestra = 4,
			[TokenAttribute(Token = "0x4001C78")]
			DiagonaleBassoDestra = 5,
			[TokenAttribute(Token = "0x4001C79")]
			CentroAlto = 6,
			[TokenAttribute(Token = "0x4001C7A")]
			CentroBasso = 7,
		}
	}
}
