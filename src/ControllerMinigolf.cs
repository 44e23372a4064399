using System;
using System.Collections;
using System.Collections.Generic;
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
		private bool isCambiandoTurno;
		private bool isFrenando;
		private Tween tweenFrenata;
		
		private RandomizerNonRipete randomizzatorePiste;
		
		public override void Start(){
			base.Start();
			rimbalzi = 0;
			turnoIniziale = turno;
			numeroTurno = 0;
			pistaCorrente = 0;
			
			touchablePallina.actionDown += PrendiPallina;
			touchablePallina.actionMove += MuoviDito;
			touchablePallina.actionUp += LasciaPallina;
			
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
			
			pallinaRigid.bodyType = RigidbodyType2D.Kinematic;
			pallinaRigid.velocity = Vector2.zero;
			pallinaRigid.position = posizioneDaRaggiungere.transform.position;
			pallinaRigid.bodyType = RigidbodyType2D.Dynamic;
			
			rimbalzi = 0;
			numeroTurno++;
			isCambiandoTurno = false;
		}
		
		private Vector3 VettoreDifficolta(){
			Vector3 vettore = Vector3.zero;
			
			return vettore;
		}
		
		private void PosizionaBucaPalla(){
			Vector3 direzioneTriangolino = (posizioneDaRaggiungere.transform.position - posizioneDaLanciare.position).normalized;
	
			buca.transform.position = VettoreDifficolta() + new Vector3(0f, 0f, 0.1f);
			pallinaRigid.position = (turno == Giocatore.Blu) ? posizioneDaLanciare.position : posizioneDaRaggiungere.transform.position;
			pallinaTrans.position = (Vector3)pallinaRigid.position + direzioneTriangolino * 0.15f;
		}
		
		public void PrendiPallina(Tocco tocco){
			
			if(isCambiandoTurno)
				return;
			
			bool controllaCollisione = false; 
			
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
			
			Vector3 movimento = (pallinaTrans.position - posizioneDaLanciare.position).normalized;
			float angolo = (Mathf.Atan2(movimento.y, movimento.x) * (Mathf.Rad2Deg));
			
			lineaTraiettoria.transform.eulerAngles = new Vector3(0f, 0f, angolo);
		}
		
		public void MuoviDito(Tocco tocco){
			if(!pallinaPresa){
				return;
			}
			
			bordoSelezionato.SetActive(true);
			
			Rect rettangoloLimiteTap = new Rect(pallinaTrans.position.x - 2, pallinaTrans.position.y - 3, 4, 6);
			
			Vector2 direzione = tocco.posizione - LivelloController.mainCamera.WorldToScreenPoint(pallinaTrans.position);
			float angolo = (Mathf.Atan2(direzione.y, direzione.x) * (Mathf.Rad2Deg));
			
			lineaTraiettoria.transform.eulerAngles = new Vector3(0f, 0f, angolo);
			float distanza = lineaTraiettoria.gameObject.transform.localScale.x;
			float angoloInRad = angolo * Mathf.Deg2Rad;
			direzione = new Vector2(Mathf.Cos(angoloInRad), Mathf.Sin(angoloInRad)).normalized;
			
			Ray ray = LivelloController.mainCamera.ScreenPointToRay(tocco.posizione);
			
			if(!rettangoloLimiteTap.Contains(ray.origin))
				return;
			
			RaycastHit2D[] raycasts = Physics2D.RaycastAll(ray.origin, ray.direction, distanza);
			
			if(raycasts.Length <= 0)
				lineaTraiettoria.gameObject.transform.localScale = new Vector2(lineaTraiettoria.gameObject.transform.localScale.x + (10 * Time.deltaTime), lineaTraiettoria.gameObject.transform.localScale.y);
		}
		
		public void LasciaPallina(Tocco tocco){
			if(!pallinaPresa){
				
				bordoSelezionato.SetActive(false);
				
				return;
			}
			
			pallinaPresa = false;
			
			Lancia(LivelloController.mainCamera.ScreenPointToRay(tocco.posizione).origin);
			lineaTraiettoria.gameObject.SetActive(false);
		}
		
		private float PrendiPotenzaMassima(){
			float potenza = 0f;
			
				if(turno == Giocatore.Rosso){
					if(potenza != 0f){
						potenza = (potenza > potenzaMassima) ? potenzaMassima : potenza;
					}else{
						potenza = potenzaMassima;
					}	
				}else{
					if(potenza != 0f){
						potenza = (potenza > potenzaMassima) ? potenzaMassima : potenza;
					}else{
						potenza = potenzaMassima;
					}
				}
			
			return potenza;
		}
		
		public void Lancia(Vector3 posizione){
			if(!isCambiandoTurno){
				pallinaRigid.velocity = Vector3.zero;
				float prefinale = PrendiPotenzaMassima();
				float finale = prefinale * modificatorePotenza;
				finale = (finale > prefinale) ? prefinale : finale;
				finale = (finale == 0f) ? prefinale : finale;
				
				Vector3 velocita = (posizione - posizioneDaLanciare.position).normalized;
				
				velocita *= finale;
				
				rimbalzi = 0;
				
				pallinaRigid.AddForce(velocita, ForceMode2D.Impulse);	
				
				if(tweenFrenata != null)
					tweenFrenata.Cancella();
			}
		}
		
		public void Collisione(){
			rimbalzi += 1;
		}
		
		public void PallaInBuca(){
			if(isFrenando && !isCambiandoTurno && ControllaVittoria()){
				SuonoController.Instance.GeneraSuono(suonoPallaInBuca, null, 5f, transform.position);
				
				if(numeroTurno == 0)
					Invoke("CambiaTurno", 1f);
				else
					Invoke("CambiaPista", 1f);
			}else if(rimbalzi <= 0){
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
			touchablePallina.actionDown += PrendiPallina;
			touchablePallina.actionMove += MuoviDito;
			touchablePallina.actionUp += LasciaPallina;
			textDaFaireTutorial.gameObject.SetActive(true);
		}
		
		private void PallaFerma(){
			if(pallinaRigid.velocity.magnitude <= 0.3f)
				pallinaRigid.velocity = Vector2.zero;
		}
		
		private void Vittoria(){
			controllerVittoriaSconfitta.MostraVittoria((turnoIniziale == turno || (giochiVsCPU == GiochiVsCPU.miniGolf && turno != Giocatore.Blu)), pointVittoria);
		}
		
		private bool ControllaVittoria(){
				if(rimbalzi == 0){
					CambiaTurno();
					return false;
				}
			
			return true;
		}
		
		private void CambiaPista(){
			if(pistaCorrente >= listaPiste.Length - 1){
				SetVittoria();
				return;
			}
			
			listaPiste[pistaCorrente].gameObject.SetActive(false);
			pistaCorrente++;
			listaPiste[pistaCorrente].gameObject.SetActive(true);
			rimbalzi = 0;
			turno = Giocatore.Blu;
			numeroTurno = 0;
			PosizionaBucaPalla();
		}
	}
}
