using UnityEngine;

namespace CalveNor.TalviDex.Calcio{
    public class GiocatoreCalcio : MonoBehaviour{

        [HideInInspector]
        public float modificatorePotenzaGiocatore;
        public Ruolo ruolo;
        public enum Ruolo{
            Attaccante,
            Difensore,
            Portiere
        }
        public Giocatore giocatore;//ScriptableObject con informazioni sul giocatore usato
        private Rigidbody2D myRigid; //Il rigidbody del personaggio

        public SquadraCalcio squadra;
        public float velocitaCorsa; //Quanto velocemente il rigidbody eguaglia la velocità target
        public float lerpRotazione; //Quanto rapidamente il mesh ruota per indicare una nuova direzione
        public float velocitaMassima; //Velocità massima del rigidbody
        public float potenzaSpallata;
        [ReadOnly, SerializeField]
        private float velocitaAttuale;
        public Transform ombra;
        [Header("Animazioni")]
        public Transform mesh;
        public Animation animazione;
        public AnimationClip animazioneIdle;
        public AnimationClip animazioneCorsa;
        public float velocitaAnimazioneCorsa; //Modifica la velocità di riproduzione dell'animazione di corsa
        [Header("Colori")]
        public Color coloreRosso;
        public Color coloreBlu;
        public SpriteRenderer maglietta;
        public SpriteRenderer scarpaDX;
        public SpriteRenderer scarpaSX;

        private Vector2 direzione; //Serve per memorizzare la direzione momentanea del transform
        private bool isRunning; //bool per sapere se il player è fermo o se sta correndo
        private Vector3 posizioneIniziale;
        private string nomeAnimazione;
        private Box areaPortiere = new Box();
        private string nomeAnimazioneCorsa;
            
        // Start is called before the first frame update
        void Start(){
			areaPortiere.SetCollider2DBox(GetComponent<BoxCollider2D>());
            myRigid = GetComponent<Rigidbody2D>(); //Prende il rigidbody del personaggio
            posizioneIniziale = transform.position;
            if(squadra==null)
                squadra = GetComponentInParent<SquadraCalcio>();
            if(squadra.controller.squadre[1] == squadra){
                maglietta.color = coloreRosso;
                scarpaDX.color = coloreRosso * 0.8f;
                scarpaSX.color = coloreRosso * 0.8f;
            }else{
                maglietta.color = coloreBlu;
                scarpaDX.color = coloreBlu * 0.8f;
                scarpaSX.color = coloreBlu * 0.8f;
            }
            potenzaSpallata = 4;
        }

        // Update is called once per frame
        void Update(){
            //Corre nella direzione del joystick: la velocità del rigidbody raggiunge quella target, o zero se è fermo
            isRunning = direzione != Vector2.zero;
            Vector2 velocitaTarget = Vector2.ClampMagnitude(direzione, 1f) * velocitaMassima;
            myRigid.velocity = Vector2.Lerp(myRigid.velocity, velocitaTarget, velocitaCorsa * Time.deltaTime);
            velocitaAttuale = myRigid.velocity.magnitude;
            if(ruolo == Ruolo.Portiere)//Il portiere non esce dalla sua area
                myRigid.position = areaPortiere.Clampa(myRigid.position);
            if(direzione.x != 0f)//Il mesh si gira verso destra o sinistra
                mesh.localRotation = Quaternion.Lerp(mesh.localRotation, Quaternion.Euler(0f, direzione.x < 0f ? 180f : 0f, 0f), lerpRotazione * Time.deltaTime);
        }
        
        float DistanzaPalla(){
            return (Vector2.Distance(transform.position,squadra.controller.palla.transform.position));
        }

        public void Corri(Vector2 direzione){
            this.direzione = direzione;//Direzione è uguale alla direzione passata alla funzione
            this.mesh.localScale = transform.localScale;
        }

        void FixedUpdate(){
			if(Time.timeScale==0f)
				return;
            if(!isRunning){
                this.mesh.localScale = transform.localScale;
                this.OnValidate();
                animazione.Play("PlayerIdle");
                return;
            }
            this.OnValidate();
            if(this.mesh.localScale.x>0){
                animazione.Play("PlayerDx");
                return;
            }
            animazione.Play("PlayerSx");
        }

        public void Fermati(){
            this.isRunning = false; //(non è un imam)
        }

        void OnTriggerEnter2D(Collider2D collider){
            if(collider.tag=="Palla"){
                Vector3 direzione = collider.transform.position - transform.position;
                direzione.z = 0f;
                direzione.y = 0f;
                Vector2 velocita = direzione * (1.66f+modificatorePotenzaGiocatore*1.6f);
                float velocitaX = Mathf.Clamp(velocita.x, -11f, 11f);
                float velocitaY = Mathf.Clamp(velocita.y, -8f, 8f);
                collider.GetComponent<Rigidbody2D>().transform.position = new Vector2(collider.GetComponent<Rigidbody2D>().transform.position.x, transform.position.y+1.5f);
                collider.GetComponent<Rigidbody2D>().velocity = new Vector2(velocitaX, velocitaY);
            }
        }
  

        void CambiaMagliette(){
            if(squadra.controller.squadre[1] == squadra){
                maglietta.color = coloreRosso;
                scarpaDX.color = coloreRosso * 0.8f;
                scarpaSX.color = coloreRosso * 0.8f;
            }else{
                maglietta.color = coloreBlu;
                scarpaDX.color = coloreBlu * 0.8f;
                scarpaSX.color = coloreBlu * 0.8f;
            }
        }

        void OnValidate(){
#if UNITY_EDITOR
            areaPortiere.SetCollider2DBox(GetComponent<BoxCollider2D>());
            if(squadra==null || squadra.controller==null){
                return;
            }
            CambiaMagliette();
#endif
            if(mesh.localRotation.y > 0.05f){
                this.nomeAnimazione = this.animazioneIdle.name;
                this.nomeAnimazioneCorsa = this.animazioneCorsa.name;
                mesh.localScale = new Vector3(Mathf.Abs(mesh.localScale.x), Mathf.Abs(mesh.localScale.y), Mathf.Abs(mesh.localScale.z)) * -1f;
            }else{
                this.nomeAnimazione = this.animazioneIdle.name;
                this.nomeAnimazioneCorsa = this.animazioneCorsa.name;
                mesh.localScale = new Vector3(Mathf.Abs(mesh.localScale.x), Mathf.Abs(mesh.localScale.y), Mathf.Abs(mesh.localScale.z));
            }
#if UNITY_EDITOR
            if(!Application.isPlaying){
                maglietta.color = new Color(maglietta.color.r, maglietta.color.g, maglietta.color.b, 1);
                scarpaDX.color = new Color(scarpaDX.color.r, scarpaDX.color.g, scarpaDX.color.b, 1);
                scarpaSX.color = new Color(scarpaSX.color.r, scarpaSX.color.g, scarpaSX.color.b, 1);
				animazione.Play("PlayerIdle");
            }
#endif
        }

        public void Resetta(){
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().position = posizioneIniziale;
        }
    }
}
