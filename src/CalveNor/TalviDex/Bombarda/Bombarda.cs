/*
 * Runs one player's cannon: a human holds to charge and releases to fire, while a CPU cannon fires
 * by itself whenever a circle cast from its muzzle finds an enemy soldier. Inizializza must run
 * first, because it registers the cannon with the ControllerBombarda among its parents and every
 * later step reads controller. Every shot goes through Spara, which starts SparaCoroutine: it
 * finds a landing point by raycasting against the field, launches a pooled ball, waits the flight
 * time, then raises dust and recycles the ball. The flags premuto, isSparando and isSparandoCPU,
 * shared by Update and the coroutines, allow at most one shot per cannon in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.Bombarda
{
    public class Bombarda : MonoBehaviour
    {
        [Header("Generali")]
        public Giocatore giocatore;
        /// <summary>
        /// Charge added per second while held; at 1 the cannon fires by itself, so a value of 0.5
        /// gives a full charge after 2 seconds.
        /// </summary>
        public float velocitaRiempimentoCannone;
        /// <summary>
        /// Number of samples CalcolaPuntoDiArrivo takes along the 100-unit firing line, with a step
        /// of 1/risoluzioneRaycast.
        /// </summary>
        public int risoluzioneRaycast;
        public float velocitaPalla;
        public float lunghezzaRaggio;
        public float raggioCircleCast;
        public Color coloreBlu;
        public Color coloreRosso;
        
        public Vector2 intervalloShake;
        public Vector2 intervalloPitchCannone;
        /// <summary>
        /// Passed to the circle cast as a bit mask of layers, not as a single layer index.
        /// </summary>
        public int layerMaskSoldati;
        public float percentualeSpawnVelocitaMarciaDelSoldato;

        [Header("Read Only")]
        [ReadOnly]
        public bool premuto;
        /// <summary>
        /// Charge from 0 to 1; Range bounds only the inspector, and in code it can pass 1 for one
        /// frame before Update fires and the next frame resets it.
        /// </summary>
        [Range(0,1)]
        public float riempimentoCannone;
        /// <summary>
        /// Set by ControllerBombarda.Start before Inizializza, which reads it to decide whether to
        /// turn the Blu cannon.
        /// </summary>
        [ReadOnly]
        public bool cpu;
        /// <summary>
        /// Raised by SparaCPU while a CPU shot is being prepared; Update does no target search
        /// while it is set.
        /// </summary>
        [ReadOnly]
        [SerializeField]
        private bool isSparandoCPU;
        
        [Header("Sfondo castello")]
        public SpriteRenderer sfondoCastello;
        public Color coloreDannoCastello;
        public SpriteRenderer[] listaMerletti;
        public Sprite[] spriteMerlettiRotti;
        
        public AudioClip suonoCannone;
        public AudioClip[] suonoPuff;
        public SpriteRenderer pedana;
        public Shaker shakerCannone;

        public AudioClip[] suoniSpada; 
        
        public ControllerBombarda controller;

        public Transform meshCannone;
        public PoolSystem poolPalle;
        public PoolSystem poolSoldati;
        public PoolSystem poolParticelleEsplosioneSoldatoRosso;
        public PoolSystem poolParticelleEsplosioneSoldatoBlu;
        public Transform boccaCannone;
        public PoolSystem poolPolverone;
        public ParticleSystem particellePolverone;
        public AudioSource suonoCaricamento;

        public Transform targetCPU;

        public Pendolo pendolo;
        public SquashStretch squash;

        private LTDescr tweenDanno;
        
        /// <summary>
        /// Taken after Inizializza applies the team color, so PrendiDanno restores the team tint.
        /// </summary>
        Color coloreSfondoCastelloIniziale;
        /// <summary>
        /// True from the start of SparaCoroutine until the ball lands; Spara, OnPress and OnRelease
        /// refuse to act while it is set.
        /// </summary>
        bool isSparando = false;

        /// <summary>
        /// Seconds the button has been held, reset in Premi; it is only printed on release.
        /// </summary>
        float timerPremuto = 0;
        
        [SerializeField]
        [ButtonInspector("Spara")]
        private bool inspector_bottone_55;
        
        RandomizerNonRipete randomizerMerletti;
        /// <summary>
        /// Copied from the controller to scale the length of the damage flash.
        /// </summary>
        int vitaIniziale;

        /// <summary>
        /// La bombarda del giocatore Blu: le palle delle altre colpiscono i suoi soldati
        /// </summary>
        public static Bombarda bombardaAppartenenteABlu;
        
        public void Inizializza()
        {
            // The controller must be an ancestor; every other method reads it.
            controller = GetComponentInParent<ControllerBombarda>();
            if (giocatore == Giocatore.Rosso)
            {
                controller.giocatoreRosso = this;
                if(sfondoCastello)
                    sfondoCastello.color = coloreRosso;   
            }
            
            if (giocatore == Giocatore.Blu)
            {
                controller.giocatoreBlu = this;
                bombardaAppartenenteABlu = this;
                if (sfondoCastello)
                    sfondoCastello.color = coloreBlu;
                
                // A human Blu cannon is turned half a turn around the view axis, so it faces the
                // opposite way from the Rosso one.
                if(!cpu) transform.Rotate(Vector3.forward, 180);
            }

            if(sfondoCastello) coloreSfondoCastelloIniziale = sfondoCastello.color;

            // The randomizer exists only when there are merlons; PrendiDanno checks the same array
            // before using it.
            if(listaMerletti != null)
                randomizerMerletti = new RandomizerNonRipete(0, listaMerletti.Length-1);

            vitaIniziale = controller.vitaIniziale;
        }

        bool IsSoldatoAvversario(GameObject gameObject)
        {
            // Sides are told apart by object name: for Rosso an opponent is anything whose name
            // contains Blu, for any other player anything whose name contains Rosso.
            if (giocatore == Giocatore.Rosso)
                return gameObject.name.Contains("Blu");
            return gameObject.name.Contains("Rosso");
        }

        public Transform SoldatoAvversarioTrovato(Vector3 posizione)
        {
            RaycastHit2D[] hits;
            // Sweeps a circle of radius raggioCircleCast along world +x for lunghezzaRaggio units,
            // whatever the cannon's rotation, and returns the first hit in the array that is not
            // this cannon and is an opponent; null when none matches.
            hits = Physics2D.CircleCastAll(posizione, raggioCircleCast, Vector2.right, lunghezzaRaggio, layerMaskSoldati);
            
            if (hits != null)
            {
                foreach (var hit in hits)
                {
                    if(hit.collider.transform == transform) continue;
                    if (IsSoldatoAvversario(hit.collider.gameObject))
                    {
                        print("Trovato: "+hit.collider.gameObject);
                        return hit.collider.transform;
                    }
                }
            }
            return null;
        }

        // Update is called once per frame
        void Update()
        {
            // A CPU cannon skips the charge visuals and only looks for targets; SparaCPU raises
            // isSparandoCPU before its first yield, so StartCoroutine returns with the flag
            // already up and no second coroutine starts next frame.
            if (cpu)
            {
                if (isSparandoCPU) return;
                
                Transform trovato = SoldatoAvversarioTrovato(boccaCannone.position);
                if (trovato != null)
                {
                    targetCPU = trovato;
                    // riempimentoCannone is whatever SparaCPU last wrote; starting from 0 the
                    // required charge is 0 and the shot goes after one frame.
                    StartCoroutine(SparaCPU(trovato.position, riempimentoCannone));
                }
                
                return;
            }
            
            // Eases the barrel toward its recoil height, up to 0.5 units below the muzzle at full
            // charge, closing deltaTime*10 of the gap each frame, about a sixth at 60 frames per
            // second.
            meshCannone.position = Vector3.Lerp(meshCannone.position, new Vector3(meshCannone.position.x, boccaCannone.position.y + Mathf.Lerp(0, -0.5f, riempimentoCannone), meshCannone.position.z), Time.deltaTime * 10);
            pedana.color = Color.Lerp(Color.white, new Color(1,0,0), riempimentoCannone);
            
            if (premuto)
            {
                timerPremuto += Time.deltaTime;
                riempimentoCannone += Time.deltaTime * velocitaRiempimentoCannone;
            }
            
            AudioSource asCaricamento = suonoCaricamento.GetComponent<AudioSource>();
            
            // Whenever the button is not held, or a shot is in flight, the charge is forced to 0
            // and the charge sound stopped.
            if (isSparando || !premuto)
            {
                riempimentoCannone = 0;
                if (asCaricamento.isPlaying)
                    asCaricamento.Stop();
            }
            else
            {
                if (!asCaricamento.isPlaying)
                {
                    asCaricamento.time = suonoCaricamento.time;
                    asCaricamento.Play();
                }
                // A full charge fires without waiting for release; clearing premuto first means
                // the next frame resets the charge to 0.
                if (riempimentoCannone >= 1)
                {
                    print("Tempo caricamento massimo raggiunto");
                    premuto = false;
                    Spara();
                }
            }
            
            // Pitch follows the charge; Mathf.Lerp clamps, so a charge above 1 keeps the top
            // pitch.
            asCaricamento.pitch = Mathf.Lerp(intervalloPitchCannone.x, intervalloPitchCannone.y, riempimentoCannone);
        }

        IEnumerator SparaCPU(Vector3 posizione, float riempimentoNecessario)
        {
            print("sparando target: "+targetCPU);
            Vector3 start = meshCannone.position;
            // Same barrel height formula as the human path, evaluated once for the required
            // charge.
            Vector3 target = new Vector3(meshCannone.position.x, boccaCannone.position.y + Mathf.Lerp(0, -0.5f, riempimentoNecessario), meshCannone.position.z);
            isSparandoCPU = true;
            
            // A step of deltaTime*10 fills the bar in about a tenth of a second; the fill is
            // compared with riempimentoNecessario after each yield, so the loop always runs at
            // least one frame.
            for (float i = 0; i < 1; i+= Time.deltaTime * 10)
            {
                riempimentoCannone = i;
                pedana.color = Color.Lerp(Color.white, new Color(1,0,0), i);
                meshCannone.position = Vector3.Lerp(start, target, i);
                yield return null;
                
                if (i >= riempimentoNecessario)
                {
                    // If the tracked target no longer reads as an opponent, the coroutine ends
                    // without firing.
                    if(targetCPU != null && !IsSoldatoAvversario(targetCPU.gameObject)) yield break;
                    break;
                }
            }
            if(targetCPU != null && !IsSoldatoAvversario(targetCPU.gameObject)) yield break;
            // Spara can still refuse, when the match is over or the pool is exhausted; the flag is
            // cleared in both cases so Update searches again next frame.
            Spara();
            isSparandoCPU = false;
        }

        public void SpawnaSoldato(Vector3 posizioneSpawn)
        {
            GameObject spawnato = poolSoldati.GetItemDisponibile();
            spawnato.transform.position = posizioneSpawn;
            
            SoldatoMedievale soldato = spawnato.GetComponent<SoldatoMedievale>();
            soldato.giocatore = giocatore;
            // marcia verso il castello dell'avversario, la cui bombarda lo abbatte
            soldato.bombarda = controller.PrendiGiocatoreInverso(this);
            spawnato.SetActive(true);
            // The soldier is activated before Inizializza, and the target it gets is the opposing
            // cannon's position at spawn time.
            soldato.Inizializza(posizioneSpawn, soldato.bombarda.transform.position, this);
        }

        public void OnPress()
        {
            // Input is ignored while a shot is in flight, when a non-expanding ball pool has every
            // object active, outside the two halves of the match, and on a CPU cannon.
            if(isSparando || (poolPalle.canExpand == false && poolPalle.GetNumeroOggettiAttivi() >= poolPalle.oggettiPool.Length)) return;
            
            if(controller.stato != ControllerBombarda.Stato.PrimoTempo && controller.stato != ControllerBombarda.Stato.SecondoTempo) return;
            if(cpu) return;
            
            Premi();
        }

        private void Premi()
        {
            // The charge sound takes the global SFX volume each time a press begins.
            suonoCaricamento.volume = TemarioAudioManager.VolumeSFX;
                
            timerPremuto = 0;
            premuto = true;
        }

        public void OnRelease()
        {
            if(isSparando || (poolPalle.canExpand == false && poolPalle.GetNumeroOggettiAttivi() >= poolPalle.oggettiPool.Length)) return;
            
            if(controller.stato != ControllerBombarda.Stato.PrimoTempo && controller.stato != ControllerBombarda.Stato.SecondoTempo) return;
            if(cpu) return;
            
            Rilascia();
        }

        private void Rilascia()
        {
            print("timer premuto: "+timerPremuto);
            // Fires at any charge: the landing point from CalcolaPuntoDiArrivo does not read
            // riempimentoCannone.
            premuto = false;
            
            Spara();
        }

        public void PrendiDanno()
        {
            // A running flash is cancelled and the base color restored first, so overlapping hits
            // do not start from a half-tinted color.
            if(tweenDanno != null) { LeanTween.cancel(tweenDanno.id); sfondoCastello.color = coloreSfondoCastelloIniziale; }
            if (sfondoCastello)
            {
                // The flash lasts 0.7/vitaIniziale seconds and ping-pongs back once; with
                // vitaIniziale 10 that is 0.07 s, and a life of 0 uses 0.7 s instead of an
                // infinite duration.
                if (vitaIniziale != 0)
                    tweenDanno = sfondoCastello.color.LTlerpColor(coloreDannoCastello, 0.7f / vitaIniziale, (c) =>
                    {
                        sfondoCastello.color = c;
                    }).setLoopPingPong(1);
                else
                    tweenDanno = sfondoCastello.color.LTlerpColor(coloreDannoCastello, 0.7f, (c) =>
                    {
                        sfondoCastello.color = c;
                    }).setLoopPingPong(1);    
            }

            if (listaMerletti != null && listaMerletti.Length > 0)
            {
                // One merlon chosen through randomizerMerletti gets a random sprite from
                // spriteMerlettiRotti.
                SpriteRenderer merlettoRotto = listaMerletti[randomizerMerletti.Estrai()];
                merlettoRotto.sprite = spriteMerlettiRotti[Random.Range(0, spriteMerlettiRotti.Length)];
            }    
        }

        public void Polverone(Vector3 posizione)
        {
            // Dust comes from a pool, and each of its child particle systems is started again
            // wherever it is placed.
            GameObject polverone = poolPolverone.Istanzia(posizione);

            ParticleSystem[] ps;
            ps = polverone.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in ps)
            {
                p.Play();
            }
        }

        public void Spara()
        {
            // No shot once the match reaches Fine, even if the charge or the CPU logic asks for
            // one.
            if(controller.stato == ControllerBombarda.Stato.Fine) return;
            if(isSparando || (poolPalle.canExpand == false && poolPalle.GetNumeroOggettiAttivi() >= poolPalle.oggettiPool.Length)) return;
            
            StartCoroutine(SparaCoroutine());
        }

        IEnumerator SparaCoroutine()
        {
            // Set before any yield, so a second Spara in the same frame is refused.
            isSparando = true;

            squash.PlayOneShot();
            
            // The landing point is fixed at launch and passed to the ball once.
            Vector3 posizioneDestinazione = CalcolaPuntoDiArrivo();
            
            GameObject spawnata = poolPalle.Istanzia(boccaCannone.position);
            spawnata.GetComponentInChildren<PallaBombarda>().Lancia(boccaCannone.position, posizioneDestinazione, velocitaPalla, this);
            Transform spawnataT = spawnata.transform;
            
            Vector3 posizioneIniziale = spawnataT.position;
            
            AudioSource audioSource = GetComponent<AudioSource>();
            
            audioSource.Stop();
            audioSource.volume = TemarioAudioManager.VolumeSFX;
            audioSource.pitch = 1;
            audioSource.clip = suonoCannone;
            audioSource.Play();
            
            shakerCannone.OneShot(intervalloShake.x, intervalloShake.y);

            // la palla vola da sé (PallaBombarda.Lancia): si aspetta che arrivi
            yield return new WaitForSeconds(Vector3.Distance(posizioneIniziale, posizioneDestinazione) / velocitaPalla);
            
            // After waiting distance/velocitaPalla seconds (12 units at speed 6 is 2 s) the ball
            // is snapped onto the target, so the dust and sounds land there whatever the frame
            // timing.
            spawnataT.position = posizioneDestinazione;

            Polverone(spawnataT.position);
            
            // The ball goes back to the pool before isSparando clears, so the pool check in Spara
            // sees it free for the next shot.
            poolPalle.Ricicla(spawnata);
            
            // Both impact clips use the cannon source's volume, set from the SFX volume at launch.
            AudioSource.PlayClipAtPoint(suonoPuff[Random.Range(0, suonoPuff.Length)], posizioneDestinazione, audioSource.volume);
            
            AudioSource.PlayClipAtPoint(suoniSpada[Random.Range(0, suoniSpada.Length)], posizioneDestinazione, audioSource.volume);
            
            isSparando = false;
        }

        private Vector3 CalcolaPuntoDiArrivo(bool gizmos = false)
        {
            // Walks outward along boccaCannone.right over 100 units and, at each sample, casts a
            // ray forward for the rest of those 100 units against controller.layerMaskCampo,
            // returning the first sample whose ray hits. With risoluzioneRaycast 10 the muzzle is
            // tested with a 90-unit ray, then the point 10 units out with an 80-unit ray, and so
            // on.
            Vector3 posizioneCheck = boccaCannone.position;
            for (float i = 0.1f; i < 1; i += 1.0f/risoluzioneRaycast)
            {
                for (int raggio = 0; raggio < 360; raggio += (360 / 12))
                {
                    int danno = 0;
                            
                    if (Physics2D.Raycast(posizioneCheck, boccaCannone.right, (1 - i) * 100, controller.layerMaskCampo))
                    {
                        danno++;
                    }

                    if (danno > 0)
                    {
                        if (!gizmos)
                        {
                            return posizioneCheck;
                        }
                    }
                }

                posizioneCheck = Vector3.Lerp(boccaCannone.position, boccaCannone.position + boccaCannone.right.normalized * 100, i);
            }

            // Reached when no ray hits, or always when gizmos is true: the last sampled point
            // along the line.
            return posizioneCheck;
        }
    }
}
