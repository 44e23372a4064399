/*
 * Each frame after other updates, moves this object toward the target's x and y, holding z at
 * coordinataZ. It does so only while either player of the controller has the crown. It moves only
 * while the target is farther away than a radius taken from another object's x scale.
 */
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
			if (this.target != null && (this.controller.giocatoreRosso.hasCorona || this.controller.giocatoreBlu.hasCorona))
			{
				if (this.raggioTelecameraObject != null)
				{
					// The radius follows that object's x scale every frame; a scale of 2 means
					// following starts once the target is more than 2 units away.
					this.raggioTelecamera = this.raggioTelecameraObject.localScale.x;
				}
				// A zero radius means no radius object and no inspector value, so the camera stays
				// put.
				if (this.raggioTelecamera == 0f)
				{
					return;
				}
				Vector3 posizioneTarget = new Vector3(this.target.position.x, this.target.position.y, this.coordinataZ);
				// The distance uses the target's full position, z included, while the destination
				// uses coordinataZ.
				if (Vector3.Distance(base.transform.position, this.target.position) > this.raggioTelecamera)
				{
					// Below 10 the camera closes a fraction of the gap each frame, for example 5 ×
					// 0.02 s = 0.1 of it; at 10 or more it snaps to the target.
					if (this.velocitaLerp < 10f)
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
