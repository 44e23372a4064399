using CalveNor.TalviDex.Minigolf;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Minigolf: il campo chiuso dai bordi (x ±2.5, y ±4.5), la buca al centro, il tee del Rosso in basso ("PosizioneRosso")
        /// e del Blu in alto ("PosizioneBlu"), la "Pallina" toccabile, tre piste con i loro ostacoli e il punto di lancio
        /// perfetto della CPU. Le mire delle sponde a metà strada tra tee e buca: "MiraRossoDestra", "MiraRossoSinistra",
        /// "MiraBluDestra", "MiraBluSinistra".
        /// </summary>
        private static GameObject Minigolf()
        {
            var radice = Frames.CreatePrefab("Minigolf");
            GameObject Muro(string nome, Transform padre, float x, float y, float larghezza, float altezza)
            {
                var muro = Punto(nome, padre, x, y).gameObject;
                muro.AddComponent<BoxCollider2D>().size = new Vector2(larghezza, altezza);
                return muro;
            }
            foreach (var (nome, x, y, larghezza, altezza) in new[] { ("BordoSinistro", -2.6f, 0f, 0.2f, 9.4f),
                ("BordoDestro", 2.6f, 0f, 0.2f, 9.4f), ("BordoBasso", 0f, -4.6f, 5.4f, 0.2f), ("BordoAlto", 0f, 4.6f, 5.4f, 0.2f) })
                Muro(nome, radice.transform, x, y, larghezza, altezza);
            // Le sponde: il punto del bordo (il centro della pallina a 2.35) dove il tiro rimbalza verso la buca
            foreach (var (lato, x) in new[] { ("Destra", 2.35f), ("Sinistra", -2.35f) })
            {
                Punto("MiraRosso" + lato, radice.transform, x, -1.825f);
                Punto("MiraBlu" + lato, radice.transform, x, 1.675f);
            }

            var minigolf = radice.AddComponent<ControllerMinigolf>();
            minigolf.punteggioPerVincere = 99; // la partita finisce dopo l'ultima pista, non a punti
            minigolf.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            minigolf.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            minigolf.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            minigolf.differenzaDiPunteggioPerEstremiDifficolta = 2;
            minigolf.modificatorePotenza = 1;
            minigolf.potenzaMassima = 10;
            minigolf.potenzaMassimaCPUEasy = 5;
            minigolf.potenzaMassimaCPUMedium = 7;
            minigolf.potenzaMassimaCPUHard = 10;
            minigolf.rimbalziPrimaDiFermarsi = 3;
            minigolf.tempoFrenata = 2;
            minigolf.posizioneGiocatoreRosso = Punto("PosizioneRosso", radice.transform, 0, -3.5f);
            minigolf.posizioneGiocatoreBlu = Punto("PosizioneBlu", radice.transform, 0, 3.5f);
            minigolf.suonoPallaInBuca = Suono("pallaInBuca");
            var materiale = new Material((Shader)null) { mainTexture = new Texture2D(1, 1) { name = "campo" } };
            minigolf.sfondoCampo = Oggetto("Campo", radice.transform).AddComponent<MeshRenderer>();
            minigolf.sfondoCampo.material = materiale;

            var buca = Oggetto("Buca", radice.transform);
            var bordoBuca = buca.AddComponent<CircleCollider2D>();
            bordoBuca.radius = 0.25f;
            bordoBuca.isTrigger = true;
            minigolf.buca = buca;

            var pallina = Oggetto("Pallina", radice.transform);
            pallina.AddComponent<CircleCollider2D>().radius = 0.15f;
            var corpo = pallina.AddComponent<Rigidbody2D>();
            corpo.gravityScale = 0;
            minigolf.pallinaRigid = corpo;
            minigolf.pallinaTrans = pallina.transform;
            minigolf.touchablePallina = pallina.AddComponent<Touchable>();
            pallina.AddComponent<PallinaMinigolf>().controller = minigolf;
            pallina.AddComponent<Rimbalzo>();
            var linea = Oggetto("LineaTraiettoria", pallina.transform);
            minigolf.lineaTraiettoria = linea.AddComponent<LineRenderer>();
            linea.SetActive(false);
            minigolf.bordoSelezionato = Oggetto("BordoSelezionato", pallina.transform);
            minigolf.bordoSelezionato.SetActive(false);

            // Tre piste: senza ostacoli, con un blocco a destra (si passa dalla sponda sinistra), con due blocchi al centro
            var ostacoli = new[] { new Vector2[0], new[] { new Vector2(1.5f, 1.5f) }, new[] { new Vector2(0, 1.8f), new Vector2(0, -1.8f) } };
            minigolf.listaPiste = new PistaMinigolf[ostacoli.Length];
            for (int i = 0; i < ostacoli.Length; i++)
            {
                var pista = Oggetto("Pista" + i, radice.transform).AddComponent<PistaMinigolf>();
                pista.posizioneLancioCpuPerfetto = Punto("LancioCPU" + i, pista.transform, i == 1 ? -2.35f : 2.35f, 1.675f);
                for (int o = 0; o < ostacoli[i].Length; o++)
                    Muro("Ostacolo" + o, pista.transform, ostacoli[i][o].x, ostacoli[i][o].y, 1, 0.3f);
                Oggetto("SfondoPista", pista.transform, typeof(MeshRenderer), typeof(SfondoCampoPista));
                pista.listaOstacoli = new Transizione[0];
                minigolf.listaPiste[i] = pista;
            }
            return radice;
        }
    }

    /// <summary>
    /// Il rimbalzo che in Unity darebbe il materiale fisico elastico della pallina: la velocità riflessa sul bordo urtato
    /// </summary>
    public class Rimbalzo : MonoBehaviour
    {
        private void OnCollisionEnter2D(Collision2D urto)
        {
            var corpo = GetComponent<Rigidbody2D>();
            var normale = urto.contacts[0].normal;
            if (Vector2.Dot(corpo.velocity, normale) < 0) corpo.velocity = Vector2.Reflect(corpo.velocity, normale);
        }
    }
}
