using CalveNor.TalviDex.Bowling;
using TMPro;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Bowling: la pista sale sullo schermo (la telecamera della scena guarda lungo z: la pista va in su e in profondità).
        /// La "Palla" in basso si trascina sul "Trigger" (l'area di lancio) e si rilascia: parte verso il centro del Trigger.
        /// "Becchiettivo" (il punto che il dito mostra) è al centro, "FugaSinistra" e "FugaDestra" ai lati; sei birilli in
        /// triangolo in alto, ognuno con la sua "Ombra"; il "Controllers Container" prende i tocchi su tutto lo schermo.
        /// </summary>
        private static GameObject Bowling()
        {
            var radice = Frames.CreatePrefab("Bowling");
            // La pista nelle coordinate in cui la CPU mira (il centro a x 7.5), portata al centro dello schermo
            var pista = Oggetto("Pista", radice.transform).transform;
            pista.localPosition = new Vector3(-7.5f, 0, 0);
            Transform Punto(string nome, Transform padre, float x, float s)
            {
                var punto = Oggetto(nome, padre).transform;
                punto.localPosition = new Vector3(x, s, s);
                return punto;
            }
            var container = Oggetto("Controllers Container", radice.transform);
            var palla = Punto("Palla", pista, 7.5f, -3);
            var buchi = Oggetto("Buchi", palla);
            var trigger = Punto("Trigger", pista, 7.5f, 0);
            var birilli = Punto("Birilli", pista, 7.5f, 3.4f);
            birilli.localRotation = Quaternion.AngleAxis(180, new Vector3(0, 1, 1));
            var posizioniBirilli = new[] { (0f, 0f), (0.2f, 0.35f), (-0.2f, 0.35f), (0.4f, 0.7f), (0f, 0.7f), (-0.4f, 0.7f) };
            var birillo = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                birillo[i] = Oggetto("Birillo" + i, birilli).transform;
                birillo[i].localPosition = new Vector3(posizioniBirilli[i].Item1, posizioniBirilli[i].Item2, posizioniBirilli[i].Item2);
                Oggetto("Ombra", birillo[i], typeof(MeshRenderer));
            }
            var dito = Oggetto("FanfaDito", radice.transform);
            var becchiettivo = Oggetto("Becchiettivo", dito.transform).transform;
            becchiettivo.position = new Vector3(0, -1, -3.5f);
            Oggetto("FugaSinistra", radice.transform).transform.position = new Vector3(-0.6f, -1, -3.5f);
            Oggetto("FugaDestra", radice.transform).transform.position = new Vector3(0.6f, -1, -3.5f);
            var cambioRound = Oggetto("CambioRound", radice.transform);
            var scrittaRound = Oggetto("ScrittaRound", cambioRound.transform, typeof(TextMeshPro));
            var ombra = Frames.CreatePrefab("OmbraBirillo", typeof(OmbraDeformabile));
            Oggetto("Particelle", ombra.transform, typeof(ParticleSystemRenderer));
            ParticleSystem Effetto(string nome) => Oggetto(nome, radice.transform).AddComponent<ParticleSystem>();

            // I componenti dopo la gerarchia, come in un prefab
            container.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
            container.GetComponent<BoxCollider>().center = new Vector3(0, 0, 50);
            container.AddComponent<Touchable>();
            palla.gameObject.tag = "Pallina";
            palla.gameObject.AddComponent<SphereCollider>().radius = 0.35f;
            palla.gameObject.AddComponent<MeshRenderer>();
            // Niente pavimento nella fisica sostitutiva: palla e birilli restano sulla pista senza gravità
            var corpoPalla = palla.gameObject.AddComponent<Rigidbody>();
            corpoPalla.mass = 0.05f;
            corpoPalla.useGravity = false;
            corpoPalla.isKinematic = true;
            var rotazioneBuchi = buchi.AddComponent<Rotazione>();
            rotazioneBuchi.eventiAnimazione = new EventoAnimazione[0];
            trigger.gameObject.tag = "Trigger";
            trigger.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 4, 6);
            Tottorella testa = null;
            foreach (var b in birillo)
            {
                var tottorella = b.gameObject.AddComponent<Tottorella>();
                testa ??= tottorella;
                tottorella.deformatore = testa;
                testa.tottorelle.Add(tottorella);
                b.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine("Birillo");
                b.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.6f);
                b.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.3f);
                var corpo = b.gameObject.AddComponent<Rigidbody>();
                corpo.mass = 0.1f;
                corpo.useGravity = false;
                corpo.drag = 10;
                corpo.angularDrag = 2;
                corpo.maxAngularVelocity = 10;
                b.gameObject.AddComponent<Urto>();
            }
            dito.AddComponent<FanfaDito>().becchiettivo = becchiettivo;
            var animatore = cambioRound.AddComponent<CambioRoundAnimator>();
            animatore.scritta = scrittaRound.GetComponent<TextMeshPro>();
            scrittaRound.SetActive(false);

            var bowling = container.AddComponent<ControllerBowling>();
            bowling.punteggioPerVincere = 99; // la partita finisce dopo i suoi due round, non a punti
            bowling.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            bowling.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            bowling.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            bowling.differenzaDiPunteggioPerEstremiDifficolta = 10;
            bowling.curvaEasy = AnimationCurve.Linear(0, 0.4f, 1, 0.8f);
            bowling.curvaMedium = AnimationCurve.Linear(0, 0.2f, 1, 0.5f);
            bowling.curvaHard = AnimationCurve.Linear(0, 0f, 1, 0.25f);
            bowling.miraCorrettaCPU = Oggetto("MiraCorrettaCPU", radice.transform).transform;
            bowling.miraSbagliataCPU = Oggetto("MiraSbagliataCPU", radice.transform).transform;
            foreach (var (mira, fattore) in new[] { (bowling.miraCorrettaCPU, 0.1f), (bowling.miraSbagliataCPU, 2.5f) })
            {
                mira.gameObject.AddComponent<MiraPuntoCPU>().fattore = fattore;
                mira.gameObject.AddComponent<MiraPuntoCPU>().fattore = -fattore;
            }
            bowling.pallaRigid = corpoPalla;
            bowling.rotazioneBuchi = rotazioneBuchi;
            bowling.posizionePallaIniziale = Punto("PosizionePalla", pista, 7.5f, -3);
            bowling.containerBirilli = birilli;
            bowling.containerOmbreBirilli = Oggetto("OmbreBirilli", pista).transform;
            bowling.lineaLancio = Punto("LineaLancio", pista, 7.5f, 4);
            bowling.lineaFineLancio = Punto("LineaFineLancio", pista, 7.5f, 6.5f);
            bowling.rotazioneBlu = Oggetto("RotazioneBlu", radice.transform).transform;
            bowling.rotazioneRossa = Oggetto("RotazioneRossa", radice.transform).transform;
            bowling.pernoRotazione = Oggetto("PernoRotazione", radice.transform).transform;
            bowling.birilli = birillo;
            bowling.controllerOmbre = Oggetto("Ombre", radice.transform).AddComponent<ControllerOmbre>();
            bowling.controllerOmbre.ombrellaOmbraPrefab = ombra;
            bowling.handFx = Effetto("Mano");
            bowling.guideFx = Effetto("Guida");
            bowling.touchFx = Effetto("Tocco");
            bowling.cambioTiroIconaComparsa = Effetto("IconaCambioTiro");
            bowling.fanfaDito = dito;
            bowling.vibratore = buchi.AddComponent<Vibratore>();
            bowling.vibratore2 = bowling.handFx.gameObject.AddComponent<Vibratore>();
            bowling.cambioRoundAnimator = animatore;
            bowling.audioSource = container.AddComponent<AudioSource>();
            bowling.suoneNuovoTiro = Suono("nuovoTiro");
            bowling.audioStrike = Suono("strike");
            bowling.audioSpare = Suono("spare");
            bowling.audioFreestyle = new[] { Suono("freestyle") };
            bowling.audioBirilliCadutiInFallo = Suono("birilliInFallo");
            bowling.audioBirilliCadutiUno = Suono("birilliUno");
            bowling.audioBirilliCadutiDue = Suono("birilliDue");
            bowling.audioBirilliCadutiTre = Suono("birilliTre");
            return radice;
        }
    }

    /// <summary>
    /// La parte del solutore dei contatti di Unity che la fisica sostitutiva non fa: un corpo urtato da uno più veloce
    /// prende la sua velocità, spinto nel punto di contatto (un birillo preso sopra la base si piega e cade).
    /// </summary>
    public class Urto : MonoBehaviour
    {
        private void OnCollisionEnter(Collision urto)
        {
            var corpo = GetComponent<Rigidbody>();
            var altro = urto.collider.attachedRigidbody;
            if (altro == null || altro.velocity.sqrMagnitude <= corpo.velocity.sqrMagnitude) return;
            corpo.AddForceAtPosition(urto.relativeVelocity * corpo.mass, urto.contacts[0].point, ForceMode.Impulse);
        }
    }
}
