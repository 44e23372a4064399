/*
 * Builds the basketball prefab: one ball shared by both players, start and aim markers for Red and
 * Blue, two baskets and a CPU hand, all on a ControllerBasket. Unlike the other games it uses 3D
 * physics: a sphere collider, a kinematic Rigidbody and box colliders on the rims and net, with
 * the baskets at z = 4. Markers are placed by world position through Punto. The baskets are made
 * after the controller, because each Canestro points back to it, and the CPU is wired last and its
 * object switched off.
 */
using CalveNor.TalviDex.Basket;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Basket: la palla ("Palla", con un touchable per giocatore) aspetta il Rosso in basso e il Blu in alto; ognuno
        /// la trascina alla sua mira ("MiraRosso", "MiraBlu") e la lascia verso il suo canestro, in fondo al campo
        /// dalla parte dell'avversario (il bordo: quattro pezzi "Rim", la rete: un trigger). La mano della CPU sta in alto.
        /// </summary>
        private static GameObject Basket()
        {
            var radice = Frames.CreatePrefab("Basket");
            var palla = Oggetto("Palla", radice.transform);
            // Starts sit at the bottom left for Red and the top right for Blue; aim points at y =
            // -2.5 and 2.5 on the centre line.
            var partenzaRosso = Punto("PartenzaRosso", radice, new Vector3(-1.2f, -4, 0));
            var partenzaBlu = Punto("PartenzaBlu", radice, new Vector3(1.2f, 4, 0));
            var miraRosso = Punto("MiraRosso", radice, new Vector3(0, -2.5f, 0));
            var miraBlu = Punto("MiraBlu", radice, new Vector3(0, 2.5f, 0));
            var controlliCPU = Oggetto("ControlliCPU", radice.transform);
            // The CPU hand is a child of the CPU controls, so switching those off also hides the
            // hand.
            var mano = Punto("ManoCPU", controlliCPU, new Vector3(1.5f, 4.5f, 0));
            // The ball starts at Red's start point, so Red goes first.
            palla.transform.position = partenzaRosso.position;

            var basket = radice.AddComponent<ControllerBasket>();
            basket.punteggioPerVincere = 3;
            basket.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            basket.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            basket.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            basket.differenzaDiPunteggioPerEstremiDifficolta = 2;
            basket.controlliGiocatoreCPU = controlliCPU;
            palla.AddComponent<SphereCollider>().radius = 0.2f;
            basket.palla = palla.AddComponent<Rigidbody>();
            // Kinematic, so physics does not move the ball until it is changed elsewhere.
            basket.palla.isKinematic = true;
            // The ball carries two Touchables, one per player; only the Blue one is given its
            // player here.
            basket.touchableRosso = palla.AddComponent<Touchable>();
            basket.touchableBlu = palla.AddComponent<Touchable>();
            basket.touchableBlu.giocatore = Giocatore.Blu;
            palla.AddComponent<TriggerCollisionCallback>();
            basket.trailPalla = palla.AddComponent<CambiaTrailWidth>();
            basket.trailPalla.trail = palla.AddComponent<TrailRenderer>();
            basket.trailPalla.trail.startWidth = 0.3f;
            basket.partenzaRosso = partenzaRosso;
            basket.partenzaBlu = partenzaBlu;
            basket.miraRosso = miraRosso;
            basket.miraBlu = miraBlu;
            // The Red basket is in the top half (y = 2.5) and the opposite one in the bottom half
            // (y = -2.5), each in the other player's half.
            basket.canestroRosso = CreaCanestro("CanestroRosso", Giocatore.Rosso, new Vector3(1, 2.5f, 4));
            basket.canestroOpposto = CreaCanestro("CanestroBlu", Giocatore.Blu, new Vector3(-1, -2.5f, 4));

            var cpu = mano.gameObject.AddComponent<CPU_Basket>();
            cpu.controller = basket;
            // Takes whatever camera is tagged main when this builder runs.
            cpu.telecamera = Camera.main;
            cpu.touchablePalla = basket.touchableBlu;
            // The CPU reads the Red basket's Mesh marker.
            cpu.canestroRosso = basket.canestroRosso.GetComponent<Canestro>().mesh;
            controlliCPU.SetActive(false);
            return radice;

            // Un canestro con le sue parti attorno al centro del bordo; l'oggetto del canestro resta all'origine,
            // così le posizioni locali delle parti sono anche quelle della palla
            Transform CreaCanestro(string nome, Giocatore giocatore, Vector3 centro)
            {
                var oggetto = Oggetto(nome, radice.transform);
                var canestro = oggetto.AddComponent<Canestro>();
                canestro.controllerBasket = basket;
                canestro.giocatore = giocatore;
                canestro.suonoBordo = Suono("bordo");
                canestro.mesh = Punto("Mesh", oggetto, centro);
                canestro.entrataPalla = Punto("Entrata", oggetto, centro);
                canestro.rete = Punto("Rete", oggetto, centro + new Vector3(0, -0.4f, 0));
                canestro.uscitaPalla = Punto("Uscita", oggetto, centro + new Vector3(0, -0.8f, 0));
                var rete = canestro.rete.gameObject.AddComponent<BoxCollider>();
                rete.size = new Vector3(0.5f, 0.2f, 0.5f);
                rete.isTrigger = true;
                // Rims 1 and 2 sit 0.5 right and left of the centre, 3 and 4 at 0.5 front and
                // back; each side rim is long along z and each front rim long along x, closing a 1
                // by 1 square.
                for (int i = 0; i < 4; i++)
                {
                    var lato = i < 2 ? Vector3.right : Vector3.forward;
                    // Punto sets world positions, so the mesh's world position is the base; Rim
                    // (1) of CanestroRosso lands at (1.5, 2.5, 4).
                    var pezzo = Punto($"Rim ({i + 1})", canestro.mesh.gameObject, canestro.mesh.position + lato * (i % 2 == 0 ? 0.5f : -0.5f));
                    pezzo.gameObject.AddComponent<BoxCollider>().size = i < 2 ? new Vector3(0.06f, 0.06f, 1f) : new Vector3(1f, 0.06f, 0.06f);
                }
                return oggetto.transform;
            }

            // Sets the world position, not the local one, so the point lands at the given spot
            // whatever its parent's transform is.
            Transform Punto(string nome, GameObject padre, Vector3 posizione)
            {
                var punto = Oggetto(nome, padre.transform).transform;
                punto.position = posizione;
                return punto;
            }
        }
    }
}
