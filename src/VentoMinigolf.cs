/*
 * Wind effect: starts and stops its particle system and sound together; MettiRotazioneCaso picks a
 * yaw of 0 to 360 degrees and a roll of -0.1, 0 or 0.1.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Minigolf{
	public class VentoMinigolf : MonoBehaviour
	{
		public ParticleSystem particellaVento;
		public AudioSource suonoVento;
		private ParticleSystem.EmissionModule moduloEmissione;
		
		public void MettiRotazioneCaso(){
			float[] casuale = new float[]{-0.1f, 0f, 0.1f};
			
			transform.localRotation = Quaternion.Euler(0f, Random.Range(0f, 360f), casuale[Random.Range(0, casuale.Length)]);
		}
		
		public void AccendiVento(){
			suonoVento.Play();
			particellaVento.Play();
		}
		
		public void SpegniVento(){
			suonoVento.Stop();
			particellaVento.Stop();
		}
	}
}
