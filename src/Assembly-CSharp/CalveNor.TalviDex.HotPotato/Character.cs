using Il2CppDummyDll;
using UnityEngine;

namespace CalveNor.TalviDex.HotPotato
{
	[Token(Token = "0x200034A")]
	public class Character : MonoBehaviour
	{
		[Token(Token = "0x600135C")]
		[Address(RVA = "0x81564C", Offset = "0x81564C", VA = "0x81564C")]
		private void Start()
		{
		}

		[Token(Token = "0x600135D")]
		[Address(RVA = "0x8156AC", Offset = "0x8156AC", VA = "0x8156AC")]
		private void Update()
		{
		}

		[Token(Token = "0x600135E")]
		[Address(RVA = "0x815C1C", Offset = "0x815C1C", VA = "0x815C1C")]
		public void CatchBall(Transform ball, bool first = false)
		{
		}

		[Token(Token = "0x600135F")]
		[Address(RVA = "0x815964", Offset = "0x815964", VA = "0x815964")]
		public void ThrowBall()
		{
		}

		[Token(Token = "0x6001360")]
		[Address(RVA = "0x815928", Offset = "0x815928", VA = "0x815928")]
		public void LoseBall()
		{
		}

		[Token(Token = "0x6001361")]
		[Address(RVA = "0x815E64", Offset = "0x815E64", VA = "0x815E64")]
		private void OnTriggerEnter2D(Collider2D collision)
		{
		}

		[Token(Token = "0x6001362")]
		[Address(RVA = "0x815EA0", Offset = "0x815EA0", VA = "0x815EA0")]
		public void SetColliderState(bool state)
		{
		}

		[Token(Token = "0x6001363")]
		[Address(RVA = "0x815F38", Offset = "0x815F38", VA = "0x815F38")]
		public Giocatore GetColor()
		{
			return default(Giocatore);
		}

		[Token(Token = "0x6001364")]
		[Address(RVA = "0x815930", Offset = "0x815930", VA = "0x815930")]
		private float ClampAngle(float angle)
		{
			return 0f;
		}

		[Token(Token = "0x400111C")]
		[SerializeField]
		[FieldOffset(Offset = "0x18")]
		private Transform myTransform;

		[Token(Token = "0x400111D")]
		[SerializeField]
		[FieldOffset(Offset = "0x20")]
		private Giocatore color;

		[Token(Token = "0x400111E")]
		[SerializeField]
		[FieldOffset(Offset = "0x28")]
		private Transform ballPivot;

		[Token(Token = "0x400111F")]
		[SerializeField]
		[FieldOffset(Offset = "0x30")]
		private CircleCollider2D circleCollider;

		[Token(Token = "0x4001120")]
		[SerializeField]
		[FieldOffset(Offset = "0x38")]
		private Vector3 initialEulerAngle;

		[Token(Token = "0x4001121")]
		[SerializeField]
		[FieldOffset(Offset = "0x44")]
		private Vector3 aimingEulerAngle;

		[Token(Token = "0x4001122")]
		[FieldOffset(Offset = "0x50")]
		private Vector3 botThrowAngle;

		[Token(Token = "0x4001123")]
		[SerializeField]
		[FieldOffset(Offset = "0x60")]
		private GameObject armsActive;

		[Token(Token = "0x4001124")]
		[SerializeField]
		[FieldOffset(Offset = "0x68")]
		private GameObject armsInactive;

		[Token(Token = "0x4001125")]
		[FieldOffset(Offset = "0x70")]
		public float totalRotated;

		[Token(Token = "0x4001126")]
		[FieldOffset(Offset = "0x74")]
		private float maxRotation;

		[Token(Token = "0x4001127")]
		[FieldOffset(Offset = "0x78")]
		private float rotationSpeed;

		[Token(Token = "0x4001128")]
		[FieldOffset(Offset = "0x7C")]
		private bool hasBall;

		[Token(Token = "0x4001129")]
		[FieldOffset(Offset = "0x7D")]
		private bool isFirst;
	}
}
