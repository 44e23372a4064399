using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Fireworks
{
	/// <summary>
	/// Il livello dei fuochi d'artificio: una girandola di razzi per giocatore (indicizzate per Giocatore), un punto a
	/// chi colpisce il muro dell'avversario; ogni tanto compare il power-up che fa partire il drago di chi lo prende.
	/// </summary>
	public class ControllerFireworks : ControllerLivello
	{
		[Header("---FIREWORKS---")]
		public GirandolaRazzi[] girandole;

		public FireworkPowerUp powerUp;

		[Tooltip("Secondi tra un power-up e il successivo (minimo, massimo)")]
		public Vector2 intervalloPowerUp;

		[Tooltip("Il power-up compare sulla linea di metà campo, entro questa distanza dal centro")]
		public float larghezzaPowerUp;

		public override void Inizializza()
		{
			base.Inizializza();
			if (CPU)
				girandole[(int)Giocatore.Blu].InizializzaCPU();
			StartCoroutine(PowerUpCoroutine());
		}

		private IEnumerator PowerUpCoroutine()
		{
			while (!vinto)
			{
				yield return new WaitForSeconds(Random.Range(intervalloPowerUp.x, intervalloPowerUp.y));
				if (powerUp.isAttivo || powerUp.gameObject.activeSelf)
					continue;
				powerUp.transform.localPosition = new Vector3(Random.Range(-larghezzaPowerUp, larghezzaPowerUp), 0f, 0f);
				powerUp.gameObject.SetActive(true);
				powerUp.Attiva();
				AudioManager.Instance.Play(powerUp.suonoComparsa);
			}
		}

		public override void Vittoria(Giocatore? giocatore, float tempoAttesa = 0)
		{
			foreach (GirandolaRazzi girandola in girandole)
				girandola.InterrompiCoroutine();
			base.Vittoria(giocatore, tempoAttesa);
		}
	}
}
