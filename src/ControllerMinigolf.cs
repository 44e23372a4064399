/*
 * Runs a two-player minigolf level in which each track gets one shot from each side, and after the
 * last track the higher score wins or the level ends in a draw. Touch handlers on the ball aim a
 * trajectory line, and on release Lancia applies an impulse and starts a tween that brakes the
 * ball to rest. When the tween ends or the ball drops in, a delayed Invoke hands play to
 * CambiaTurno while numeroTurno is 0, or to CambiaPista after that. Both of these reset the ball
 * and the bounce count. With CPU set, TiroCPU plays Blu's shot one second after each reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace CalveNor.TalviDex.Minigolf{
	public class ControllerMinigolf : ControllerLivello{
		[Header("RIFERIMENTI ESTERNI")]
		[ReadOnly]
		public bool pallinaPresa;
		[ReadOnly]
		public Giocatore turno;
		[ReadOnly]
		public int rimbalzi;
		[ReadOnly]
		public int pistaCorrente;
		[ReadOnly]
		public Giocatore turnoIniziale;
		[ReadOnly]
		public int numeroTurno;
		[Header("IMPOSTAZIONI")]
		public float modificatorePotenza;
		public float potenzaMassima;
		public float potenzaMassimaCPUEasy;
		public float potenzaMassimaCPUMedium;
		public float potenzaMassimaCPUHard;
		public float potenzaMinima;
		public int rimbalziPrimaDiFermarsi;
		/// <summary>
		/// Duration of the braking tween that brings the ball's speed from full to zero.
		/// </summary>
		public float tempoFrenata;
		
		[Header("RIFERIMENTI INTERNI")]
		public Touchable touchablePallina;
		public Touchable touchableSfondo;
		public LineRenderer lineaTraiettoria;
		public Transform pallinaTrans;
		public Rigidbody2D pallinaRigid;
		public MeshRenderer sfondoCampo;
		public GameObject buca;
		public Transform posizioneGiocatoreBlu;
		public Transform posizioneGiocatoreRosso;
		public GameObject bordoSelezionato;
		public AudioClip suonoPallaInBuca;
		public PistaMinigolf[] listaPiste;
		[ButtonInspector(nameof(CambiaPista), true, "CAMBIA PISTA")] [SerializeField] private bool inspector_bottone_27;
		/// <summary>
		/// True while the turn-change coroutine runs; grabs, shots and scoring are ignored
		/// meanwhile.
		/// </summary>
		private bool isCambiandoTurno;
		/// <summary>
		/// True only while the braking tween runs. PallaInBuca scores only in this state.
		/// </summary>
		private bool isFrenando;
		private Tween tweenFrenata;
		
		private RandomizerNonRipete randomizzatorePiste;
		private bool tutorialMostrato;
		public TextMeshPro textDaFaireTutorial;
		
		public override void Start(){
			base.Start();
			rimbalzi = 0;
			turnoIniziale = turno;
			numeroTurno = 0;
			pistaCorrente = 0;
			
			touchablePallina.actionDown += PrendiPallina;
			touchablePallina.actionMove += MuoviDito;
			touchablePallina.actionUp += LasciaPallina;
			
			// Every track starts inactive and only the current one is shown. The field background
			// texture is then copied onto all SfondoCampoPista renderers in the scene.
			randomizzatorePiste = new RandomizerNonRipete(listaPiste.Length, true);
			
			foreach(PistaMinigolf pista in listaPiste)
				pista.gameObject.SetActive(false);
			
			listaPiste[pistaCorrente].gameObject.SetActive(true);
			SfondoCampoPista[] sfondi = FindObjectsOfType<SfondoCampoPista>();
			
			foreach(SfondoCampoPista sfondo in sfondi)
				sfondo.GetComponent<MeshRenderer>().material.mainTexture = sfondoCampo.material.mainTexture;
			
			PosizionaBucaPalla();
		}
		
		public void CambiaTurno(){
			
			turno = (turno == Giocatore.Blu) ? Giocatore.Rosso : Giocatore.Blu;
			
			StartCoroutine(CambiaTurnoCoroutine());
		}
		
		private IEnumerator CambiaTurnoCoroutine(){
			
			isCambiandoTurno = true;
			
			if(!tutorialMostrato){
				yield return new WaitForSeconds(1.5f);
			}
			
			// Switching to Kinematic while teleporting keeps the move from being resolved as
			// physical motion; the body is made Dynamic again right after.
			pallinaRigid.bodyType = RigidbodyType2D.Kinematic;
			pallinaRigid.velocity = Vector2.zero;
			pallinaRigid.position = (turno == Giocatore.Blu) ? posizioneGiocatoreBlu.position : posizioneGiocatoreRosso.position;
			pallinaRigid.bodyType = RigidbodyType2D.Dynamic;
			
			rimbalzi = 0;
			numeroTurno++;
			isCambiandoTurno = false;
			Invoke(nameof(TiroCPU), 1f);
		}
		
		private Vector3 VettoreDifficolta(){
			// A random point within radius difficoltaCalcolataInversa of the world origin;
			// PosizionaBucaPalla uses it as the hole position.
			Vector3 vettore = UnityEngine.Random.insideUnitCircle * difficoltaCalcolataInversa;
			
			return vettore;
		}
		
		private void PosizionaBucaPalla(){
			Vector3 direzioneTriangolino = (posizioneGiocatoreRosso.position - posizioneGiocatoreBlu.position).normalized;
	
			buca.transform.position = VettoreDifficolta() + new Vector3(0f, 0f, 0.1f);
			pallinaRigid.position = (turno == Giocatore.Blu) ? posizioneGiocatoreBlu.position : posizioneGiocatoreRosso.position;
			// Nudges the ball 0.15 units along the Blu-to-Rosso direction, away from the start
			// marker.
			pallinaTrans.position = (Vector3)pallinaRigid.position + direzioneTriangolino * 0.15f;
			Invoke(nameof(TiroCPU), 1f);
		}
		
		public void PrendiPallina(Tocco tocco){
			
			if(isCambiandoTurno)
				return;
			
			bool controllaCollisione = false; 
			
			// Blu must touch the ball's collider, while for Rosso a touch anywhere on the ball's
			// touchable is accepted.
			if(turno == Giocatore.Blu){
				controllaCollisione = touchablePallina.IsColliding(tocco.posizione);
			}else{
				controllaCollisione = true;
			}
			
			if(controllaCollisione){
				lineaTraiettoria.gameObject.SetActive(true);
				pallinaPresa = true;
				isFrenando = false;
				
				if(tweenFrenata != null)
					tweenFrenata.Cancella();
			}
			
			Vector3 movimento = (pallinaTrans.position - posizioneGiocatoreBlu.position).normalized;
			float angolo = (Mathf.Atan2(movimento.y, movimento.x) * (Mathf.Rad2Deg));
			
			lineaTraiettoria.transform.eulerAngles = new Vector3(0f, 0f, angolo);
		}
		
		public void MuoviDito(Tocco tocco){
			if(!pallinaPresa){
				return;
			}
			
			bordoSelezionato.SetActive(true);
			
			// World-space box 4 wide and 6 tall centred on the ball; touches outside it stop the
			// line from growing.
			Rect rettangoloLimiteTap = new Rect(pallinaTrans.position.x - 2, pallinaTrans.position.y - 3, 4, 6);
			
			Vector2 direzione = tocco.posizione - Camera.main.WorldToScreenPoint(pallinaTrans.position);
			float angolo = (Mathf.Atan2(direzione.y, direzione.x) * (Mathf.Rad2Deg));
			
			lineaTraiettoria.transform.eulerAngles = new Vector3(0f, 0f, angolo);
			float distanza = lineaTraiettoria.gameObject.transform.localScale.x;
			float angoloInRad = angolo * Mathf.Deg2Rad;
			direzione = new Vector2(Mathf.Cos(angoloInRad), Mathf.Sin(angoloInRad)).normalized;
			
			Ray ray = Camera.main.ScreenPointToRay(tocco.posizione);
			
			if(!rettangoloLimiteTap.Contains(ray.origin))
				return;
			
			RaycastHit2D[] raycasts = Physics2D.RaycastAll(ray.origin, ray.direction, distanza);
			
			// When the ray hits nothing within the line's current length, the line grows by 10
			// units of x scale per second, so a longer hold gives a longer line.
			if(raycasts.Length <= 0)
				lineaTraiettoria.gameObject.transform.localScale = new Vector2(lineaTraiettoria.gameObject.transform.localScale.x + (10 * Time.deltaTime), lineaTraiettoria.gameObject.transform.localScale.y);
		}
		
		public void LasciaPallina(Tocco tocco){
			if(!pallinaPresa){
				
				bordoSelezionato.SetActive(false);
				
				return;
			}
			
			pallinaPresa = false;
			
			Lancia(Camera.main.ScreenPointToRay(tocco.posizione).origin);
			lineaTraiettoria.gameObject.SetActive(false);
		}
		
		private float PrendiPotenzaMassima(){
			float potenza = 0f;
			
				if(turno == Giocatore.Rosso){
					if(potenza != 0f){
						// For Rosso, potenza is still 0 at this point, so the result is always
						// potenzaMassima.
						potenza = (potenza > potenzaMassima) ? potenzaMassima : potenza;
					}else{
						potenza = potenzaMassima;
					}	
				}else{
					// A CPU-controlled Blu takes the power for its difficulty, capped at
					// potenzaMassima. For example, with a maximum of 10, Easy 6 gives 6 and Hard
					// 14 gives 10. A zero value, or no CPU, falls back to the maximum.
					if(CPU)
						potenza = (impostazioneDifficolta == Difficolta.Facile) ? potenzaMassimaCPUEasy : (impostazioneDifficolta == Difficolta.Difficile) ? potenzaMassimaCPUHard : potenzaMassimaCPUMedium;
					if(potenza != 0f){
						potenza = (potenza > potenzaMassima) ? potenzaMassima : potenza;
					}else{
						potenza = potenzaMassima;
					}
				}
			
			return potenza;
		}
		
		public void Lancia(Vector3 posizione){
			// Shots are refused while a turn or track change is running or still pending.
			if(!isCambiandoTurno && !IsInvoking(nameof(CambiaTurno)) && !IsInvoking(nameof(CambiaPista))){
				pallinaRigid.velocity = Vector3.zero;
				float prefinale = PrendiPotenzaMassima();
				float finale = prefinale * modificatorePotenza;
				finale = (finale > prefinale) ? prefinale : finale;
				// If prefinale is 10, a modifier of 0.5 gives 5 and a modifier of 2 gives 10. A
				// result of 0 also becomes 10.
				finale = (finale == 0f) ? prefinale : finale;
				
				Vector3 velocita = ((Vector2)(posizione - pallinaTrans.position)).normalized;
				
				velocita *= finale;
				
				rimbalzi = 0;
				
				pallinaRigid.AddForce(velocita, ForceMode2D.Impulse);	
				
				if(tweenFrenata != null)
					tweenFrenata.Cancella();
				
				// La pallina frena fino a fermarsi in tempoFrenata: ferma, il turno (o la pista) passa
				isFrenando = true;
				// The velocity is zeroed first, so an impulse of finale yields a speed of finale
				// divided by mass. The tween then scales that speed from 1 down to 0 along the
				// current direction, which keeps bounces turning the ball.
				float velocitaIniziale = finale / pallinaRigid.mass;
				tweenFrenata = LorrariaTween.Valore(gameObject, 1f, 0f, tempoFrenata)
					.SetOnUpdate((float frenata) => pallinaRigid.velocity = pallinaRigid.velocity.normalized * velocitaIniziale * frenata)
					.SetOnComplete(() => { isFrenando = false; Invoke((numeroTurno == 0) ? nameof(CambiaTurno) : nameof(CambiaPista), 1f); });
			}
		}
		
		/// <summary>
		/// La CPU (il Blu) tira verso il punto perfetto della pista, con la potenza della sua difficoltà
		/// </summary>
		private void TiroCPU(){
			// This is scheduled after every reset, so on Rosso's turns, or once the level is won,
			// the call does nothing.
			if(CPU && turno == Giocatore.Blu && !vinto)
				Lancia(listaPiste[pistaCorrente].posizioneLancioCpuPerfetto.position);
		}
		
		public void Collisione(){
			rimbalzi += 1;
			// The tween rescales velocity.normalized, which is zero for a stopped ball, so the
			// ball stays stopped until the tween ends.
			if(rimbalzi >= rimbalziPrimaDiFermarsi)
				pallinaRigid.velocity = Vector2.zero;
		}
		
		public void PallaInBuca(){
			// ControllaVittoria runs only when the first two checks pass. With no bounces, it
			// starts the transition itself and returns false, and the branch below then stops the
			// ball.
			if(isFrenando && !isCambiandoTurno && ControllaVittoria()){
				AudioManager.Instance.Play(suonoPallaInBuca);
				tweenFrenata.Cancella();
				pallinaRigid.velocity = Vector2.zero;
				AumentaPunteggioGiocatore(turno, 1, false);
				
				if(numeroTurno == 0)
					Invoke("CambiaTurno", 1f);
				else
					Invoke("CambiaPista", 1f);
			}else if(rimbalzi <= 0){
				// This branch is reached without scoring and with no bounces. The ball is stopped
				// with a brief Kinematic switch, and control stays with the current player.
				if(tweenFrenata != null) tweenFrenata.Cancella();
				pallinaRigid.bodyType = RigidbodyType2D.Kinematic;
				pallinaRigid.velocity = Vector2.zero;
				
				pallinaRigid.bodyType = RigidbodyType2D.Dynamic;				
				
				return;
			}
		}
		
		private void SetVittoria(){
			StopAllCoroutines();
			Vittoria();
		}
		
		private void BloccaPalla(){
			touchablePallina.actionDown -= PrendiPallina;
			touchablePallina.actionMove -= MuoviDito;
			touchablePallina.actionUp -= LasciaPallina;
			textDaFaireTutorial.gameObject.SetActive(false);
		}
		
		private void SbloccaPalla(){
			// Each call adds the handlers again, so a call made while they are still attached
			// would make every touch run them twice.
			touchablePallina.actionDown += PrendiPallina;
			touchablePallina.actionMove += MuoviDito;
			touchablePallina.actionUp += LasciaPallina;
			textDaFaireTutorial.gameObject.SetActive(true);
		}
		
		private void PallaFerma(){
			// Speeds of 0.3 or less snap to a full stop.
			if(pallinaRigid.velocity.magnitude <= 0.3f)
				pallinaRigid.velocity = Vector2.zero;
		}
		
		private void Vittoria(){
			// With equal scores the winner is passed as null.
			base.Vittoria((punteggioRosso == punteggioBlu) ? (Giocatore?)null : GetGiocatoreConPunteggioMaggiore());
		}
		
		private bool ControllaVittoria(){
				if(rimbalzi == 0){
					if(numeroTurno == 0) CambiaTurno(); else CambiaPista();
					return false;
				}
			
			return true;
		}
		
		private void CambiaPista(){
			// For three tracks, the victory comes on the transition after the shot on index 2 with
			// numeroTurno 1.
			if(pistaCorrente >= listaPiste.Length - 1){
				SetVittoria();
				return;
			}
			
			listaPiste[pistaCorrente].gameObject.SetActive(false);
			pistaCorrente++;
			listaPiste[pistaCorrente].gameObject.SetActive(true);
			rimbalzi = 0;
			// Every new track restarts with Blu and numeroTurno 0, so the track gets one Blu shot
			// followed by one Rosso shot.
			turno = Giocatore.Blu;
			numeroTurno = 0;
			PosizionaBucaPalla();
		}
	}
}
