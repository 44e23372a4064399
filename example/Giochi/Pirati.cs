using CalveNor.TalviDex.Pirati;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        private const int LivelloPalleP1 = 14, LivelloPalleP2 = 15;

        /// <summary>
        /// Pirati: i cannoni al centro sparano palle dalle loro bocche; la nave Rossa in basso e la Blu in alto girano attorno
        /// al centro (fino a 45 gradi per parte) con lo scudo davanti. Chi tiene premuta la sua nave ("ScafoRosso" o
        /// "ScafoBlu") alza lo scudo e la fa girare; il campo è chiuso da quattro muri.
        /// </summary>
        private static GameObject Pirati()
        {
            LayerMask.SetLayerName(LivelloPalleP1, "PalleP1");
            LayerMask.SetLayerName(LivelloPalleP2, "PalleP2");
            var radice = Frames.CreatePrefab("Pirati");
            var palle = Oggetto("Palle", radice.transform);
            var palla = Oggetto("PallaCannone", radice.transform, typeof(Rigidbody2D), typeof(CircleCollider2D));
            var cannone = Oggetto("Cannone", radice.transform);
            var bocche = new Transform[4];
            for (int i = 0; i < bocche.Length; i++)
            {
                bocche[i] = Oggetto("Bocca" + i, cannone.transform).transform;
                bocche[i].localRotation = Quaternion.Euler(0, 0, i * 90 + 30);
            }
            // Muri più spessi che lunghi: la palla rimbalza dal lato del centro del muro che tocca
            MuroPirati(radice, new Vector3(-8.8f, 0), new Vector2(12, 10));
            MuroPirati(radice, new Vector3(8.8f, 0), new Vector2(12, 10));
            MuroPirati(radice, new Vector3(0, -11), new Vector2(5.6f, 12));
            MuroPirati(radice, new Vector3(0, 11), new Vector2(5.6f, 12));

            // I componenti dopo la gerarchia, come in un prefab
            var pirati = radice.AddComponent<ControllerPirati>();
            palla.layer = LivelloPalleP1;
            palla.GetComponent<Rigidbody2D>().gravityScale = 0;
            palla.GetComponent<CircleCollider2D>().radius = 0.2f;
            var pallaCannone = palla.AddComponent<PallaCannone>();
            pallaCannone.velocita = 3;
            pallaCannone.incrementoVelocita = 0.3f;
            pallaCannone.velocitaMassima = 6;
            pallaCannone.controller = pirati;
            pallaCannone.rigid = palla.GetComponent<Rigidbody2D>();
            pirati.vitaIniziale = 3;
            pirati.fovLontano = 80;
            pirati.fovNormale = 60;
            pirati.telecamera = Oggetto("Telecamera", radice.transform).AddComponent<Camera>();
            pirati.naveRossa = NavePirati(radice, pirati, "Rosso", "Player1", -1);
            pirati.naveBlu = NavePirati(radice, pirati, "Blu", "Player2", 1);
            pirati.scriptCPU = pirati.naveBlu;
            pirati.suonoCannone = Suono("cannone");
            pirati.suonoColpito = Suono("colpito");
            pirati.poolPalleCannone = Pool(palle, "PoolPalle", palla);
            pirati.containerPalle = palle.transform;
            pirati.particella = Oggetto("Esplosione", radice.transform).AddComponent<ParticleSystem>();
            pirati.bocchePalleCannone = bocche;
            pirati.ogniQuantiSecondiSpara = 2;
            pirati.sogliaAumentoPalleInGioco = 10;
            pirati.palleMassimeInGioco = 1;
            pirati.palleMassimeInGiocoAlMassimo = 3;
            pirati.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            pirati.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            pirati.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            pirati.differenzaDiPunteggioPerEstremiDifficolta = 2;
            palla.SetActive(false);
            return radice;
        }

        /// <summary>
        /// Una nave: il perno al centro (verso = -1 in basso, 1 in alto) con l'ancora e lo scafo a 3.6; lo scudo le sta
        /// davanti a 2.3 ed è spesso quanto largo, perché la palla rimbalzi dal lato del suo centro che tocca; il punto di non
        /// ritorno dello scudo è a 0.85 dallo scafo
        /// </summary>
        private static NavePirata NavePirati(GameObject radice, ControllerPirati pirati, string colore, string tag, int verso)
        {
            var perno = Oggetto("Nave" + colore, radice.transform, typeof(AudioSource));
            perno.tag = tag;
            var ancora = Oggetto("Ancora" + colore, perno.transform).transform;
            ancora.localPosition = new Vector3(0, verso * 3.6f);
            var scafo = Oggetto("Scafo" + colore, ancora).AddComponent<SpriteRenderer>();
            scafo.transform.localScale = Vector3.one * 0.5f;
            var scudo = Oggetto("Scudo" + colore, perno.transform);
            scudo.transform.localPosition = new Vector3(0, verso * 3.1f);
            var nonRitorno = Oggetto("NonRitorno" + colore, scudo.transform).transform;
            nonRitorno.localPosition = new Vector3(0, -verso * 0.35f);
            var minima = Oggetto("RotazioneMinima" + colore, perno.transform).transform;
            minima.localRotation = Quaternion.Euler(0, 0, -45);
            var massima = Oggetto("RotazioneMassima" + colore, perno.transform).transform;
            massima.localRotation = Quaternion.Euler(0, 0, 45);

            var area = perno.AddComponent<CircleCollider2D>();
            area.isTrigger = true;
            area.offset = ancora.localPosition;
            area.radius = 0.9f;
            scudo.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1.6f);
            var scudoScudo = scudo.AddComponent<Scudo>();
            scudoScudo.giocatore = verso < 0 ? Giocatore.Rosso : Giocatore.Blu;
            scudoScudo.puntoDiNonRitornoPalla = nonRitorno;
            var nave = perno.AddComponent<NavePirata>();
            scudoScudo.nave = nave;
            nave.controller = pirati;
            nave.scafoNave = scafo;
            nave.coloreScafoColpito = Color.red;
            nave.scudo = scudo.transform;
            nave.scudoMesh = Oggetto("ScudoMesh" + colore, scudo.transform).transform;
            nave.velocitaLerp = 8;
            nave.modificatoreRotazione = 0.1f;
            nave.ancora = ancora;
            nave.touchable = perno.AddComponent<Touchable>();
            nave.suoniScudo = new[] { Suono("scudo") };
            nave.rotazioneMinima = minima;
            nave.rotazioneMassima = massima;
            nave.difficoltaCPU = 1;
            scudo.SetActive(false);
            return nave;
        }

        private static void MuroPirati(GameObject radice, Vector3 posizione, Vector2 dimensioni)
        {
            var muro = Oggetto("Muro", radice.transform, typeof(BoxCollider2D));
            muro.transform.localPosition = posizione;
            muro.GetComponent<BoxCollider2D>().size = dimensioni;
        }
    }
}
