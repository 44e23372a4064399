using UnityEngine;

namespace CalveNor.TalviDex.PingPong{
    //Ombra che segue la pallina e si adatta per dare un'idea di profondità al giocatore
    public class OmbraPallina : MonoBehaviour {

        public Transform target; //Pallina
        private float altezzaPallinaDalSuolo;
        public float modificatoreAltezza;
        public float coordinataYSuolo;
        public float riduzioneScala;
        private Vector3 scalaIniziale; //Unità di misura necissaria per ragionare in scala
        
        private Vector3 offset;
        // Use this for initialization
        void Start () {
            offset = transform.position - target.position;
            scalaIniziale = transform.localScale; 
        }
	
        // Update is called once per frame
        void LateUpdate () {
            // This equals target.y - coordinataYSuolo. For example, a ball at y 2.5 over ground
            // 0.5 gives 2.
            altezzaPallinaDalSuolo = (target.position - new Vector3(target.position.x, coordinataYSuolo, target.position.z)).y; //Misura la distanza tra la pallina e il terreno
            if(altezzaPallinaDalSuolo <0) //Nel caso in cui la pallina vada al di là dal terreno...
                altezzaPallinaDalSuolo = 0;
            // Shrink only while x stays positive. With scalaIniziale.x 1 and riduzioneScala 0.2,
            // height 2 gives 0.6. Height 5 would give 0, so the previous scale is kept.
            if(scalaIniziale.x - (altezzaPallinaDalSuolo * riduzioneScala) > 0)
                transform.localScale = scalaIniziale - new Vector3(altezzaPallinaDalSuolo * riduzioneScala, altezzaPallinaDalSuolo * riduzioneScala, 0); //...riduce la scale, simulando il movimento sull'asse Z
            // Only offset.y from Start is used. x and z copy the ball each frame.
            transform.position = new Vector3(target.transform.position.x, offset.y + coordinataYSuolo + modificatoreAltezza, target.transform.position.z); //Segue la palla, ma si mantiene sempre sul terreno
        }
    }
}
