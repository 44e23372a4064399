using UnityEngine;

namespace CalveNor.TalviDex.Archery
{
    public partial class BersaglioArchery : MonoBehaviour
    {
        public SchemaArchery schema;
        public CircleCollider2D myCollider;
        public Transizione transizione;

        // Funzione richiamata quando il bersaglio viene colpito dalla freccia di un giocatore
        public void Colpito(Giocatore giocatore)
        {
            var checkGiocatore = giocatore == Giocatore.Rosso;
            // Only the matching side scores: Rosso on a right-side target, Blu on a left-side one.
            // Any other hit changes nothing.
            if (checkGiocatore == latoDestro)
            {
                schema.CambiaScena();
            }
        }

        // Funzione per la resetta
        public void Resetta()
        {
            transform.localScale = new Vector3(1.7f, 1.7f, 1f);
            LeanTween.cancel(myCollider.gameObject);
        }
    }
}
