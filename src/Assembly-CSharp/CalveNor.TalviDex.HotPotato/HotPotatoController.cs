using System.Collections;
using Il2CppDummyDll;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.HotPotato
{
	[Token(Token = "0x200034B")]
	public class HotPotatoController : ControllerLivello
	{
		[Token(Token = "0x6001366")]
		[Address(RVA = "0xAC63B0", Offset = "0xAC63B0", VA = "0xAC63B0")]
		private void Awake()
		{
		}

		[Token(Token = "0x6001367")]
		[Address(RVA = "0xAC6468", Offset = "0xAC6468", VA = "0xAC6468")]
		private void OnDestroy()
		{
		}

		[Token(Token = "0x6001368")]
		[Address(RVA = "0xAC6400", Offset = "0xAC6400", VA = "0xAC6400")]
		private void SetPositions()
		{
		}

		[Token(Token = "0x6001369")]
		[Address(RVA = "0xAC650C", Offset = "0xAC650C", VA = "0xAC650C", Slot = "4")]
		public override void Start()
		{
		}

		[Token(Token = "0x600136A")]
		[Address(RVA = "0xAC6778", Offset = "0xAC6778", VA = "0xAC6778")]
		private void Update()
		{
		}

		[Token(Token = "0x600136B")]
		[Address(RVA = "0xAC657C", Offset = "0xAC657C", VA = "0xAC657C")]
		public void BeginGame(bool canTap = false)
		{
		}

		[Token(Token = "0x600136C")]
		[Address(RVA = "0xAC6838", Offset = "0xAC6838", VA = "0xAC6838")]
		public void ResetRoundTime()
		{
		}

		[Token(Token = "0x600136D")]
		[Address(RVA = "0xAC6860", Offset = "0xAC6860", VA = "0xAC6860")]
		public Rigidbody2D GetBallRigidbody2D()
		{
			return null;
		}

		[Token(Token = "0x600136E")]
		[Address(RVA = "0xAC6868", Offset = "0xAC6868", VA = "0xAC6868")]
		public float GetRotationSpeed()
		{
			return 0f;
		}

		[Token(Token = "0x600136F")]
		[Address(RVA = "0xAC68D0", Offset = "0xAC68D0", VA = "0xAC68D0")]
		public float GetBotScoreChance(ref float rotationSpeed)
		{
			return 0f;
		}

		[Token(Token = "0x6001370")]
		[Address(RVA = "0xAC69F0", Offset = "0xAC69F0", VA = "0xAC69F0")]
		public float GetMaxAngle()
		{
			return 0f;
		}

		[Token(Token = "0x6001371")]
		[Address(RVA = "0xAC69F8", Offset = "0xAC69F8", VA = "0xAC69F8")]
		public float GetThrowSpeed()
		{
			return 0f;
		}

		[Token(Token = "0x6001372")]
		[Address(RVA = "0xAC6A00", Offset = "0xAC6A00", VA = "0xAC6A00")]
		public Vector2 GetBallPosition()
		{
			return default(Vector2);
		}

		[Token(Token = "0x6001373")]
		[Address(RVA = "0xAC6A1C", Offset = "0xAC6A1C", VA = "0xAC6A1C")]
		public void SetLastThrowPosition(Vector2 throwPosition)
		{
		}

		[Token(Token = "0x6001374")]
		[Address(RVA = "0xAC6A24", Offset = "0xAC6A24", VA = "0xAC6A24")]
		public void SetBallParent([Optional] Transform newParent)
		{
		}

		[Token(Token = "0x6001375")]
		[Address(RVA = "0xAC6A40", Offset = "0xAC6A40", VA = "0xAC6A40")]
		public float GetAngleSnap()
		{
			return 0f;
		}

		[Token(Token = "0x6001376")]
		[Address(RVA = "0xAC6A74", Offset = "0xAC6A74", VA = "0xAC6A74")]
		public Character GetNextCharacter(Character previousCharacter)
		{
			return null;
		}

		[Token(Token = "0x6001377")]
		[Address(RVA = "0xAC6B6C", Offset = "0xAC6B6C", VA = "0xAC6B6C")]
		public void UpdateColliders(Character currentCharacter)
		{
		}

		[Token(Token = "0x6001378")]
		[Address(RVA = "0xAC67F4", Offset = "0xAC67F4", VA = "0xAC67F4")]
		public void EndRound()
		{
		}

		[Token(Token = "0x6001379")]
		[Address(RVA = "0xAC6C98", Offset = "0xAC6C98", VA = "0xAC6C98")]
		private IEnumerator EndRoundRoutine()
		{
			return null;
		}

		[Token(Token = "0x600137A")]
		[Address(RVA = "0xAC6D04", Offset = "0xAC6D04", VA = "0xAC6D04")]
		public void PlayCatchSound()
		{
		}

		[Token(Token = "0x600137B")]
		[Address(RVA = "0xAC6C3C", Offset = "0xAC6C3C", VA = "0xAC6C3C")]
		public void PlayFallSound()
		{
		}

		[Token(Token = "0x600137C")]
		[Address(RVA = "0xAC6D60", Offset = "0xAC6D60", VA = "0xAC6D60")]
		public void PlayThrowSound()
		{
		}

		[Token(Token = "0x400112A")]
		[FieldOffset(Offset = "0x0")]
		public static HotPotatoController instance;

		[Token(Token = "0x400112B")]
		[FieldOffset(Offset = "0x7C")]
		public Giocatore turn;

		[Token(Token = "0x400112C")]
		[Header("GameObjects")]
		[SerializeField]
		[FieldOffset(Offset = "0x80")]
		private Transform ball;

		[Token(Token = "0x400112D")]
		[SerializeField]
		[FieldOffset(Offset = "0x88")]
		private Ball ballCode;

		[Token(Token = "0x400112E")]
		[SerializeField]
		[FieldOffset(Offset = "0x90")]
		private Character[] characters;

		[Token(Token = "0x400112F")]
		[SerializeField]
		[FieldOffset(Offset = "0x98")]
		private ParticleSystem potatoFallEffect;

		[Token(Token = "0x4001130")]
		[SerializeField]
		[FieldOffset(Offset = "0xA0")]
		private SpriteRenderer ballSpriteRenderer;

		[Token(Token = "0x4001131")]
		[SerializeField]
		[FieldOffset(Offset = "0xA8")]
		private Color ballOriginalColor;

		[Token(Token = "0x4001132")]
		[Header("Settings")]
		[SerializeField]
		[FieldOffset(Offset = "0xB8")]
		private float maxAngle;

		[Token(Token = "0x4001133")]
		[SerializeField]
		[FieldOffset(Offset = "0xBC")]
		private float throwSpeed;

		[Token(Token = "0x4001134")]
		[SerializeField]
		[FieldOffset(Offset = "0xC0")]
		private Vector2 lastThrowPosition;

		[Token(Token = "0x4001135")]
		[SerializeField]
		[FieldOffset(Offset = "0xC8")]
		private float maxThrowDistance;

		[Token(Token = "0x4001136")]
		[HideInInspector]
		[FieldOffset(Offset = "0xCC")]
		public Giocatore holder;

		[Token(Token = "0x4001137")]
		[Header("Audio Clips")]
		[SerializeField]
		[FieldOffset(Offset = "0xD0")]
		private AudioClip throwingClip;

		[Token(Token = "0x4001138")]
		[SerializeField]
		[FieldOffset(Offset = "0xD8")]
		private AudioClip catchClip;

		[Token(Token = "0x4001139")]
		[SerializeField]
		[FieldOffset(Offset = "0xE0")]
		private AudioClip potatoFallClip;

		[Token(Token = "0x400113A")]
		[Header("Difficulty")]
		[FieldOffset(Offset = "0xE8")]
		public float easyAngleSnap;

		[Token(Token = "0x400113B")]
		[FieldOffset(Offset = "0xEC")]
		public float mediumAngleSnap;

		[Token(Token = "0x400113C")]
		[FieldOffset(Offset = "0xF0")]
		public float hardAngleSnap;

		[Token(Token = "0x400113D")]
		[FieldOffset(Offset = "0xF4")]
		public Vector2 speedEasyMinMax;

		[Token(Token = "0x400113E")]
		[FieldOffset(Offset = "0x100")]
		public AnimationCurve easyCurve;

		[Token(Token = "0x400113F")]
		[FieldOffset(Offset = "0x108")]
		public Vector2 speedMediumMinMax;

		[Token(Token = "0x4001140")]
		[FieldOffset(Offset = "0x110")]
		public AnimationCurve mediumCurve;

		[Token(Token = "0x4001141")]
		[FieldOffset(Offset = "0x118")]
		public Vector2 speedHardMinMax;

		[Token(Token = "0x4001142")]
		[FieldOffset(Offset = "0x120")]
		public AnimationCurve hardCurve;

		[Token(Token = "0x4001143")]
		[FieldOffset(Offset = "0x128")]
		private Rigidbody2D ballRigidbody2D;

		[Token(Token = "0x4001144")]
		[FieldOffset(Offset = "0x130")]
		private float roundStartTime;
	}
}
