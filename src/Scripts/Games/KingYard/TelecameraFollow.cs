using UnityEngine;

namespace CalveNor.TalviDex.KingYard
{
	public class TelecameraFollow : MonoBehaviour
	{
		[Header("Velocità dell'inquadratura")]
		public float velocitaLerp = 5f;

		public float coordinataZ;

		[Header("Cosa deve seguire la telecamera")]
		public Transform target;

		public Transform raggioTelecameraObject;

		public ControllerKingYard controller;

		[ReadOnly]
		public float raggioTelecamera = 0;

		private void LateUpdate()
		{
			bool flag = this.target != null && (this.controller.giocatoreRosso.hasCorona || this.controller.giocatoreBlu.hasCorona);
			if (flag)
			{
				bool flag2 = this.raggioTelecameraObject != null;
				if (flag2)
				{
					this.raggioTelecamera = this.raggioTelecameraObject.localScale.x;
				}
				bool flag3 = this.raggioTelecamera == 0f;
				if (flag3)
				{
					return;
				}
				Vector3 posizioneTarget = new Vector3(this.target.position.x, this.target.position.y, this.coordinataZ);
				bool flag4 = Vector3.Distance(base.transform.position, this.target.position) > this.raggioTelecamera;
				if (flag4)
				{
					bool flag5 = this.velocitaLerp < 10f;
					if (flag5)
					{
						base.transform.position = Vector3.Lerp(base.transform.position, posizioneTarget, this.velocitaLerp * Time.deltaTime);
					}
					else
					{
						base.transform.position = posizioneTarget;
					}
				}
			}
		}
	}
}
