/*
 * Draws the potato's shadow: the controller shrinks it through SetShadowScale while the potato
 * flies, and Update places it below the potato each frame in proportion to how small it is.
 */
using Il2CppDummyDll;
using UnityEngine;

namespace CalveNor.TalviDex.HotPotato
{
	[Token(Token = "0x2000349")]
	public class Ball : MonoBehaviour
	{
		[Token(Token = "0x6001358")]
		[Address(RVA = "0x800B80", Offset = "0x800B80", VA = "0x800B80")]
		private void Start()
		{
			// Cached in Start, which Unity runs before the first Update, so Update always has it.
			myTransform = transform;
		}

		[Token(Token = "0x6001359")]
		[Address(RVA = "0x800BA8", Offset = "0x800BA8", VA = "0x800BA8")]
		private void Update()
		{
			// L'ombra sta sotto la patata, tanto più lontana quanto più la patata è in alto (e l'ombra piccola)
			shadow.position = myTransform.position + Vector3.down * (1f - shadow.localScale.x) * distanceMultiplier;
		}

		[Token(Token = "0x600135A")]
		[Address(RVA = "0x800BF8", Offset = "0x800BF8", VA = "0x800BF8")]
		public void SetShadowScale(float scale)
		{
			// The scale is uniform, and Update reads back only its x. For example, scale 0.5 with
			// distanceMultiplier 2 puts the shadow 1 unit below the potato.
			shadow.localScale = Vector3.one * scale;
		}

		[Token(Token = "0x4001119")]
		[SerializeField]
		[FieldOffset(Offset = "0x18")]
		private Transform shadow;

		[Token(Token = "0x400111A")]
		[SerializeField]
		[FieldOffset(Offset = "0x20")]
		private float distanceMultiplier;

		[Token(Token = "0x400111B")]
		[FieldOffset(Offset = "0x28")]
		private Transform myTransform;
	}
}
