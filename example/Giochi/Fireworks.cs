/*
 * Builds the Fireworks prefab in code: a root with a tagged container, a shared field object, a
 * single hidden power-up and a ControllerFireworks tuned with fixed numbers. Girandola builds each
 * player's side under its own Lato object. Blu's Lato is turned 180 degrees, so one set of local
 * coordinates serves both players. Each side's parts are wired to each other and back to the
 * controller, which receives the two sides as an array. Because it uses UnityEditor.Events, this
 * code builds only inside the Unity editor.
 */
using CalveNor.TalviDex.Fireworks;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Fireworks: la girandola Rossa in basso e la Blu in alto (il lato Rosso girato di 180 gradi) girano col loro razzo;
        /// si tocca la propria metà ("TouchRosso", "TouchBlu") per lanciarlo verso il muro dell'avversario ("MuroBlu" in alto,
        /// "MuroRosso" in basso). Il power-up compare sulla linea di metà campo; il drago di chi lo prende passa davanti alla
        /// sua girandola, da un lato all'altro.
        /// </summary>
        private static GameObject Fireworks()
        {
            // The root that is returned at the end; every object created in this file sits below
            // it, directly or through a Lato side.
            var radice = Frames.CreatePrefab("Fireworks");
            // The dragon container is kept in no variable and linked to no component here; its tag
            // is the only thing set on it.
            Oggetto("Draghi", radice.transform).tag = FireworksInfo.TAGObjectChinese;
            // Campo is empty here and is passed to both sides, where it becomes each
            // GirandolaRazzi's container.
            var campo = Oggetto("Campo", radice.transform);
            // One power-up for the whole game, reached by both sides through the controller; its
            // trigger circle has a radius of 0.4.
            var powerUp = Oggetto("PowerUp", radice.transform, typeof(SpriteRenderer), typeof(CircleCollider2D)).AddComponent<FireworkPowerUp>();
            powerUp.myCollider = powerUp.GetComponent<CircleCollider2D>();
            powerUp.myCollider.radius = 0.4f;
            powerUp.myCollider.isTrigger = true;
            powerUp.suonoPreso = Suono("powerUpPreso");
            powerUp.suonoComparsa = Suono("powerUpComparsa");
            // Hidden in the prefab only after its collider and sounds are assigned.
            powerUp.gameObject.SetActive(false);

            var fireworks = radice.AddComponent<ControllerFireworks>();
            fireworks.punteggioPerVincere = 3;
            // The three difficulty ranges meet end to end, 0–0.3, 0.3–0.7 and 0.7–1, so together
            // they cover 0 to 1 with only the bounds shared.
            fireworks.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            fireworks.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            fireworks.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            // A score gap of 2 marks the difficulty extremes, paired with a winning score of 3.
            fireworks.differenzaDiPunteggioPerEstremiDifficolta = 2;
            fireworks.powerUp = powerUp;
            // The power-up range runs from 4 to 8, and its width is 1.5.
            fireworks.intervalloPowerUp = new Vector2(4f, 8f);
            fireworks.larghezzaPowerUp = 1.5f;
            // Index 0 is always the Rosso side and index 1 the Blu side; each call builds a full
            // side and returns its GirandolaRazzi.
            fireworks.girandole = new[] { Girandola(radice, Giocatore.Rosso, fireworks, campo), Girandola(radice, Giocatore.Blu, fireworks, campo) };
            return radice;
        }

        /// <summary>
        /// Il lato di un giocatore: il muro da difendere, l'area di tocco, la girandola con il suo razzo, lo sprite del danno
        /// e il drago con le posizioni di partenza e di arrivo
        /// </summary>
        private static GirandolaRazzi Girandola(GameObject radice, Giocatore giocatore, ControllerFireworks fireworks, GameObject campo)
        {
            // The enum name, Rosso or Blu, is the suffix of every object name here and the tag of
            // both the wall and the dragon head.
            var nome = giocatore.ToString();
            var lato = Oggetto("Lato" + nome, radice.transform);
            // Only Blu's side is turned 180 degrees about z. The positions that follow are local
            // to Lato, so they mirror into the top half: the wall at local y -4.8 sits 4.8 below
            // Lato for Rosso and 4.8 above it for Blu.
            lato.transform.rotation = Quaternion.Euler(0, 0, giocatore == Giocatore.Blu ? 180 : 0);
            var muro = Oggetto("Muro" + nome, lato.transform, typeof(BoxCollider2D));
            muro.tag = nome;
            muro.transform.localPosition = new Vector3(0, -4.8f, 0);
            // A thin strip, 6 wide and 0.4 tall, along the outer edge of the side.
            muro.GetComponent<BoxCollider2D>().size = new Vector2(6f, 0.4f);
            muro.GetComponent<BoxCollider2D>().isTrigger = true;
            var touch = Oggetto("Touch" + nome, lato.transform, typeof(BoxCollider2D));
            // Centred 2.5 below Lato and 5 tall, the touch box spans local y from -5 to 0. That is
            // this player's half, which for Blu becomes the half above Lato.
            touch.transform.localPosition = new Vector3(0, -2.5f, 0);
            touch.GetComponent<BoxCollider2D>().size = new Vector2(5.6f, 5f);
            var oggetto = Oggetto("Girandola" + nome, lato.transform);
            oggetto.transform.localPosition = new Vector3(0, -3.2f, 0);
            var ruota = Oggetto("Ruota", oggetto.transform, typeof(SpriteRenderer));
            var incavo = Oggetto("Incavo", ruota.transform);
            // Incavo is a child of Ruota, 0.6 above its centre, so any rotation of Ruota carries
            // Incavo, and the rocket parented to it, around the wheel.
            incavo.transform.localPosition = new Vector3(0, 0.6f, 0);
            var danno = Oggetto("Danno" + nome, lato.transform, typeof(SpriteRenderer));
            // The damage sprite copies the wall's local position, so it overlays the wall on both
            // sides.
            danno.transform.localPosition = muro.transform.localPosition;
            var spawnDrago = Oggetto("PartenzaDrago" + nome, lato.transform);
            // Start and end lie 8 apart at local y -1.5, x -4 to 4; Blu's turn swaps them on
            // screen, so its dragon crosses the other way.
            spawnDrago.transform.localPosition = new Vector3(-4f, -1.5f, 0);
            var fineDrago = Oggetto("ArrivoDrago" + nome, lato.transform);
            fineDrago.transform.localPosition = new Vector3(4f, -1.5f, 0);

            // Il razzo: un corpo cinematico con il collider che si accende in volo
            var razzo = Oggetto("Razzo" + nome, incavo.transform, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource)).AddComponent<Razzo>();
            razzo.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            razzo.myTransform = razzo.transform;
            razzo.myRigid = razzo.GetComponent<Rigidbody2D>();
            razzo.myCollider = razzo.GetComponent<BoxCollider2D>();
            // The rocket's trigger box is 0.2 wide and 0.6 long.
            razzo.myCollider.size = new Vector2(0.2f, 0.6f);
            razzo.myCollider.isTrigger = true;
            razzo.suonoSibilo = razzo.GetComponent<AudioSource>();
            razzo.mesh = Oggetto("Mesh", razzo.transform, typeof(SpriteRenderer));
            razzo.spriteRazzo = razzo.mesh.GetComponent<SpriteRenderer>();
            razzo.spriteRazzo.sprite = Immagine("razzo");
            razzo.particelleFuoco = Oggetto("Fuoco", razzo.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            razzo.particelleEsplosione = Oggetto("Esplosione", razzo.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            razzo.suoniEsplosione = new[] { Suono("esplosione1"), Suono("esplosione2") };
            razzo.suonoPartenza = Suono("partenza");
            razzo.velocitaRazzo = 6f;
            razzo.velocitaCorrezione = 90f;

            // Il drago: testa (col collider del giocatore), mandibola, orecchie e il pezzo di corpo da ripetere
            var drago = Oggetto("Drago" + nome, lato.transform).AddComponent<DragoCinese>();
            // A world position, taken after Lato's rotation is set, so for Blu it already holds
            // the turned point; the dragon starts at its end point.
            drago.transform.position = fineDrago.transform.position;
            var testa = Oggetto("Testa", drago.transform, typeof(SpriteRenderer), typeof(BoxCollider2D));
            // The head gets the same player tag as the wall.
            testa.tag = nome;
            testa.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.8f);
            testa.GetComponent<BoxCollider2D>().isTrigger = true;
            drago.testa = testa.transform;
            drago.spriteTesta = testa.GetComponent<SpriteRenderer>();
            drago.mandibola = Oggetto("Mandibola", drago.transform, typeof(SpriteRenderer)).transform;
            drago.spriteMandibola = drago.mandibola.GetComponent<SpriteRenderer>();
            drago.orecchioDavanti = Oggetto("OrecchioDavanti", testa.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            drago.orecchioDietro = Oggetto("OrecchioDietro", testa.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            drago.rotazioneMandibolaAperta = Oggetto("MandibolaAperta", drago.transform).transform;
            // Open and closed jaw poses are stored as empty transforms: open is -30 degrees about
            // z, and closed keeps the identity rotation.
            drago.rotazioneMandibolaAperta.localRotation = Quaternion.Euler(0, 0, -30);
            drago.rotazioneMandibolaChiusa = Oggetto("MandibolaChiusa", drago.transform).transform;
            // A single body segment serves as the template for the 6 segments described below.
            drago.prefabSegmentoCorpo = Oggetto("SegmentoCorpo", drago.transform, typeof(SpriteRenderer)).transform;
            drago.risata = new[] { Suono("risata") };
            drago.numeroSegmenti = 6;
            drago.distanzaSegmenti = 0.3f;
            drago.velocitaDrago = 2f;
            drago.velocitaVerticale = 3f;
            drago.movimentoVerticale = 0.3f;

            // I componenti del lato, dopo la gerarchia
            var touchable = touch.AddComponent<Touchable>();
            touchable.giocatore = giocatore;
            var girandola = oggetto.AddComponent<GirandolaRazzi>();
            // The GirandolaRazzi must already exist, because Premi is bound to this component
            // instance. AddPersistentListener stores the binding in the event's serialized data,
            // unlike a listener added at run time.
            UnityEventTools.AddPersistentListener(touchable.OnPress, girandola.Premi);
            girandola.giocatore = giocatore;
            girandola.velocitaGirandola = 120f;
            // touchable holds the Touch GameObject, not the Touchable component.
            girandola.touchable = touch;
            girandola.drago = drago;
            girandola.controllerFireworks = fireworks;
            girandola.muro = muro;
            // This girandola field receives the Ruota transform, not the GirandolaRazzi itself.
            girandola.girandola = ruota.transform;
            // Both sides get the same Campo container.
            girandola.container = campo.transform;
            girandola.incavo = incavo.transform;
            girandola.spriteDanno = danno.AddComponent<Transizione>();
            // Chained assignment: disattivaAllUscita is set to true, and that value, true, is also
            // assigned to USCITA.
            girandola.spriteDanno.USCITA = girandola.spriteDanno.disattivaAllUscita = true;
            girandola.razzo = razzo;
            girandola.suonoColpito = Suono("colpito");
            girandola.posizioneDragoSpawn = spawnDrago.transform;
            girandola.posizioneDragoDisattivato = fineDrago.transform;
            // Back references from the rocket and from the wall to the side that owns them, set
            // once that side exists.
            razzo.girandola = girandola;
            muro.AddComponent<MuroFireworks>().girandolaDiAppartenenza = girandola;
            // The dragon is hidden last, after its fields and its starting position are set.
            drago.gameObject.SetActive(false);
            return girandola;
        }
    }
}
