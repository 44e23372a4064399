using CalveNor.TalviDex.Traffico;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Traffico: la "Strada" corre lungo z (lunga 600, fatta in 60 s) e porta con sé la macchinina di turno,
        /// "MacchininaRosso" o "MacchininaBlu", nelle corsie a x 1 (destra) e -1 (sinistra); in fondo, oltre l'arrivo a z -60,
        /// le partenze degli ostacoli (destra a z -80, sinistra a z -110), che corrono incontro lungo z. Il tap sulla propria
        /// metà ("ToccoRosso" in basso, "ToccoBlu" in alto) cambia corsia.
        /// </summary>
        private static GameObject Traffico()
        {
            const float lunghezzaStrada = 600f;
            var radice = Frames.CreatePrefab("Traffico");
            var strada = Oggetto("Strada", radice.transform).transform;
            strada.localScale = new Vector3(1, 1, lunghezzaStrada);
            var destra = Oggetto("CorsiaDestra", radice.transform).transform;
            destra.localPosition = new Vector3(1, 0, 0);
            var sinistra = Oggetto("CorsiaSinistra", radice.transform).transform;
            sinistra.localPosition = new Vector3(-1, 0, 0);

            var traffico = radice.AddComponent<ControllerTraffico>();
            traffico.punteggioPerVincere = 3;
            traffico.sogliaResetStrada = -60;
            traffico.sogliaResetOstacoli = 5;
            traffico.strada = strada;
            traffico.posizioneCorsiaDestra = destra;
            traffico.posizioneCorsiaSinistra = sinistra;
            traffico.macchinine = new MacchininaTraffico[2];
            foreach (var giocatore in new[] { Giocatore.Rosso, Giocatore.Blu })
            {
                var macchina = Oggetto("Macchinina" + giocatore, strada).transform;
                macchina.localScale = new Vector3(1, 1, 1 / lunghezzaStrada); // la macchinina non si allunga con la strada
                macchina.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine(macchina.name);
                var collider = macchina.gameObject.AddComponent<BoxCollider>();
                collider.size = new Vector3(0.8f, 1, 1.6f);
                collider.isTrigger = true;
                var macchinina = macchina.gameObject.AddComponent<MacchininaTraffico>();
                macchinina.giocatore = giocatore;
                traffico.macchinine[(int)giocatore] = macchinina;

                var tocco = Oggetto("Tocco" + giocatore, radice.transform);
                tocco.transform.localPosition = new Vector3(0, giocatore == Giocatore.Rosso ? -2.5f : 2.5f, 0);
                tocco.AddComponent<BoxCollider2D>().size = new Vector2(6, 5);
                var touchable = tocco.AddComponent<Touchable>();
                touchable.giocatore = giocatore;
                UnityEventTools.AddPersistentListener(touchable.OnPress, macchinina.CambiaCorsia);
            }
            traffico.ostacoli = new[] { Ostacolo(radice, 0, 1, -80), Ostacolo(radice, 1, -1, -110) };
            return radice;
        }

        /// <summary>
        /// Un ostacolo alla sua partenza in fondo alla corsia, con i tre veicoli (uno solo acceso): all'inizio aspetta
        /// fermo dietro la soglia, finché il controller non lo ricarica
        /// </summary>
        private static OstacoloTraffico Ostacolo(GameObject radice, int indice, float x, float z)
        {
            var partenza = Oggetto("Partenza" + indice, radice.transform).transform;
            partenza.localPosition = new Vector3(x, 0, z);
            var corpo = Oggetto("Ostacolo" + indice, partenza);
            corpo.transform.localPosition = new Vector3(0, 0, 20 - z);
            GameObject Veicolo(string nome, float lunghezza)
            {
                var veicolo = Oggetto(nome, corpo.transform);
                veicolo.AddComponent<BoxCollider>().size = new Vector3(0.9f, 1, lunghezza);
                return veicolo;
            }
            var autobus = Veicolo("Autobus", 3f);
            var macchina = Veicolo("Macchina", 1.6f);
            var camion = Veicolo("Camion", 2.5f);
            corpo.AddComponent<Rigidbody>().useGravity = false;
            var ostacolo = corpo.AddComponent<OstacoloTraffico>();
            ostacolo.tipoOstacolo = OstacoloTraffico.TipoOstacoloTraffico.Macchina;
            ostacolo.velocita = 1;
            ostacolo.velocitaAutobus = 15;
            ostacolo.velocitaMacchina = 25;
            ostacolo.velocitaCamion = 10;
            ostacolo.oggettoAutobus = autobus;
            ostacolo.oggettoMacchina = macchina;
            ostacolo.oggettoCamion = camion;
            ostacolo.meshMacchina = macchina.AddComponent<SpriteRenderer>();
            ostacolo.meshCamion = camion.AddComponent<SpriteRenderer>();
            autobus.AddComponent<SpriteRenderer>().sprite = Immagine("Autobus");
            ostacolo.meshMacchina.sprite = Immagine("Macchina");
            ostacolo.meshCamion.sprite = Immagine("Camion");
            ostacolo.coloriRandom = new[] { Color.red, Color.yellow, Color.green, Color.white };
            autobus.SetActive(false);
            camion.SetActive(false);
            return ostacolo;
        }
    }
}
