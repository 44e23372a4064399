/*
 * Drives one pirate ship. It raises a shield on press, lowers it on release, and turns the hull
 * between two limit transforms toward a wanted angle. OnPress, OnKeep and OnRelease receive a
 * touch from input, or null when Update plays for the CPU. In that case Update finds the nearest
 * active ball each frame, calls OnKeep or OnRelease, and then calls OnPress. Both RuotaScudo
 * overloads store the wanted angle in posizioneVoluta, which the non-touch path of OnKeep keeps
 * advancing. Colpito tints the hull, and Danno puts back the colour saved in Start.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Pirati
{
    public partial class NavePirata : MonoBehaviour
    {
        public ControllerPirati controller;

        public SpriteRenderer scafoNave;
        /// <summary>
        /// Filled in Start, so Danno depends on Start having run.
        /// </summary>
        private Color coloreScafo;
        public Color coloreScafoColpito;
        
        public Transform[] vincoliMassimoScudo;
        public Transform scudo;
        public Transform scudoMesh;

        
        public float velocitaLerp;
        public float modificatoreRotazione;
        /// <summary>
        /// Turn speed the CPU reaches at difficoltaCPU 5.
        /// </summary>
        private float velocitaLerpMassima = 15;

        public Transform ancora;
        public Touchable touchable;

        public AudioClip[] suoniScudo;

        public Transform rotazioneMinima;

        public Transform rotazioneMassima;

        public bool CPU;

        /// <summary>
        /// Only scales the CPU turn speed in RuotaScudo: 1 gives velocitaLerp, 5 gives
        /// velocitaLerpMassima and 3 gives the value halfway between.
        /// </summary>
        [Range(1, 5)]
        public float difficoltaCPU;

        /// <summary>
        /// The last angle passed to RuotaScudo(float). The non-touch path of OnKeep adds
        /// 360*modificatoreRotazione degrees per second to it, so it can grow without bound.
        /// PingPong in RuotaScudo folds it back between the limits.
        /// </summary>
        private float posizioneVoluta;

        /// <summary>
        /// The touch that raised the shield. While it is set, OnPress ignores further presses. CPU
        /// presses pass null and never set it.
        /// </summary>
        private Tocco toccoCheHaPremuto;
        public void SetCPU()
        {
            CPU = true;
        }


        private void Start()
        {
            
            coloreScafo = scafoNave.color;
            // An empty clip list is only logged here, and OnPress then skips the sound.
            if (suoniScudo.Length <= 0)
            {
                Debug.LogError("Mancano gli audio sul pirata " + this.name, controller.gameObject);
            }
        }

        private void Update()
        {
            if (CPU)
            {
                
                Transform pallaPiuVicina = TrovaPallaPiuVicina();

                if (pallaPiuVicina != null)
                {
                    // The z angle is in the range 0–360. From 180 up it is clamped to 315–353.5,
                    // and below 180 to 6.5–44.
                    float distanza = transform.rotation.eulerAngles.z;
                    if (distanza >= 180)
                    {
                        distanza = Mathf.Clamp(distanza, 315, 353.5f); //aggancio a 315° e a 353.5° oltre non va
                        if (pallaPiuVicina.position.PinPong(0, 360) > distanza)
                        {
                            OnKeep(null);
                        }
                        else
                        {
                            // OnRelease does nothing while CPU is set, so for the CPU this branch
                            // only means that the ship does not turn this frame.
                            OnRelease(null);
                        }

                        // For the CPU, OnPress returns early while the shield is already up.
                        OnPress(null);
                    }
                    else
                    {
                        distanza = Mathf.Clamp(distanza, 6.5f, 44); //aggancio a 44° e a 6.5 ° oltre non va
                        if (pallaPiuVicina.position.PinPong(0, 360) > distanza)
                        {
                            OnKeep(null);
                        }
                        else
                        {
                            OnRelease(null);
                        }

                        OnPress(null);
                    }
                    
                    
                }
            }
            
        }

        public Transform TrovaPallaPiuVicina()
        {
            Transform pallaPiuProssima = null;
            // Larger than any expected ball distance. With no active ball the method returns null
            // and Update does nothing.
            float distanzaPallaPiuProssima = 10000;
            for (int i = 0; i < controller.containerPalle.transform.childCount; i++)
            {
                GameObject palla = controller.containerPalle.transform.GetChild(i).gameObject;
                // Balls sent back to the pool by PallaCannone.Resetta are inactive and are
                // skipped.
                if (!palla.activeSelf) continue;
                // Distance is measured from the anchor, which is the same point PallaCannone uses
                // to detect a hit.
                float distanzaDallaNave = Vector3.Distance(palla.transform.position, ancora.transform.position);
                if (distanzaDallaNave < distanzaPallaPiuProssima)
                {
                    pallaPiuProssima = palla.transform;
                    distanzaPallaPiuProssima = distanzaDallaNave;
                }
            }

            return pallaPiuProssima;
        }

        public void OnPress(Tocco tocco)
        {
            // A press is ignored while the Touchable holds a pointer or while a touch has already
            // raised the shield.
            if (touchable.pointerCorrente != null) return;
            if (toccoCheHaPremuto != null) return;
            if (CPU && scudo.gameObject.activeSelf) return;

            // The shield is deactivated before it is activated, so a press re-enables it even if
            // it was already up.
            Rilascia();

            if (tocco != null)
            {
                toccoCheHaPremuto = tocco;
            }

            scudo.gameObject.SetActive(true);

            if (suoniScudo.Length <= 0) return;
            // An int Random.Range excludes its upper bound, so any valid index can be drawn.
            GetComponent<AudioSource>().PlayOneShot(suoniScudo[Random.Range(0, suoniScudo.Length)]);
        }

        public void OnKeep(Tocco tocco)
        {
            // On mobile with a real touch, the wanted angle is the signed angle from the shield's
            // local position to the touch point's offset from it.
            if (controller.IsMobile && tocco != null)
            {
                Vector3 deltaTocco = new Vector3(tocco.pointOnClipPlane.x, tocco.pointOnClipPlane.y) - scudo.localPosition;
                RuotaScudo(deltaTocco);
            }
            else
            {
                
                // Otherwise the turn rate is 360*modificatoreRotazione degrees per second. For
                // example, 0.5 at 60 fps adds 3 degrees per frame to posizioneVoluta.
                Vector3 rotazioneNave = new Vector3(0, 0, 360*modificatoreRotazione)*Time.deltaTime;

                RuotaScudo(posizioneVoluta + rotazioneNave.z);
            }
        }

        public void OnRelease(Tocco tocco)
        {
            // The CPU's shield is not lowered here. In this class only Colpito, or OnPress just
            // before raising it again, lowers it.
            if (!CPU)
            {
                toccoCheHaPremuto = null;
                Rilascia();
            }
        }

        public void Colpito()
        {
            Rilascia();
            scafoNave.color = coloreScafoColpito;
            // Danno restores only the colour, so the scale and position set by these calls stay as
            // they are.
            scafoNave.transform.localScaleTo(0.55f, 1, Ease.RubberBand);
            scafoNave.transform.localPositionTo(new Vector3(-0.029f, -0.013f, 0), 1, Ease.RubberBand);
        }


        public void Danno()
        {
            scafoNave.color = coloreScafo;
        }

        /// <summary>
        /// Gira la nave, e lo scudo con lei, verso il punto indicato rispetto allo scudo
        /// </summary>
        public void RuotaScudo(Vector3 direzione)
        {
            // SignedAngle gives degrees, positive counter-clockwise. That angle becomes the wanted
            // rotation itself and is not added to the current one.
            RuotaScudo(Vector2.SignedAngle(scudo.localPosition, direzione));
        }

        /// <summary>
        /// Porta la rotazione voluta della nave a rotazione: la nave va e torna tra rotazioneMinima e rotazioneMassima
        /// e la raggiunge a velocitaLerp (la CPU più svelta quanto più è difficile, fino a velocitaLerpMassima)
        /// </summary>
        public void RuotaScudo(float rotazione)
        {
            posizioneVoluta = rotazione;
            // Converting to signed angles keeps a range across zero continuous. For example, a
            // limit of 350 becomes -10.
            float minima = LorrariaFramework.Angolo360ToSigned(rotazioneMinima.localEulerAngles.z);
            float massima = LorrariaFramework.Angolo360ToSigned(rotazioneMassima.localEulerAngles.z);
            // PingPong folds any wanted angle into the limits. With minima -10, massima 40 and
            // rotazione 70, PingPong(80, 50) gives 20, so angolo is 10.
            float angolo = minima + Mathf.PingPong(rotazione - minima, massima - minima);
            float velocita = CPU ? Mathf.Lerp(velocitaLerp, velocitaLerpMassima, Mathf.InverseLerp(1, 5, difficoltaCPU)) : velocitaLerp;
            // Each frame covers a fraction of the remaining turn instead of snapping.
            // Quaternion.Lerp clamps that fraction to 1.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0, 0, angolo), velocita * Time.deltaTime);
        }

        /// <summary>
        /// Abbassa lo scudo
        /// </summary>
        public void Rilascia()
        {
            scudo.gameObject.SetActive(false);
        }
    }
}
