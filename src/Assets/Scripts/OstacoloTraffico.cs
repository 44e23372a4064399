/*
 * Controls one traffic obstacle of type Autobus, Macchina or Camion. Carica rerolls the type and
 * shows only the matching child object. It then tints a Macchina or Camion with a random colour,
 * zeroes the local z, turns the obstacle by player side and gives its own Rigidbody a z velocity.
 * GeneraOstacolo instead instantiates a copy of the chosen object with a leftward x velocity.
 * attivo turns true only once delay seconds have passed after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using TMPro;

namespace CalveNor.TalviDex.Traffico
{
    public class OstacoloTraffico : MonoBehaviour
    {
        public enum TipoOstacoloTraffico { Autobus, Macchina, Camion }
        [Header("Generali")]
        public TipoOstacoloTraffico tipoOstacolo;
        [Range(1f, 100f)][ReadOnly]
        public float velocita; // questo serve poi al controller per gli equilibri di difficoltà
        public float delay = 0f; // questo serve poi al controller per gli equilibri di difficoltà

        [Range(10f, 200f)]
        public float velocitaAutobus; // da moltiplicare per la velocita traffico
        [Range(10f, 200f)]
        public float velocitaMacchina; // da moltiplicare per la velocita traffico
        [Range(10f, 200f)]
        public float velocitaCamion;

        [Header("Oggetti")]
        public GameObject oggettoAutobus;
        public GameObject oggettoMacchina;
        public GameObject oggettoCamion;

        public SpriteRenderer meshMacchina;
        public SpriteRenderer meshCamion;
        public Color[] coloriRandom;

        [ReadOnly]
        public bool attivo = false;

        IEnumerator Start()
        {
            // Start runs as a coroutine, so attivo stays false for the first delay seconds.
            yield return new WaitForSeconds(delay);
            attivo = true;
        }
        public void GeneraOstacolo()
        {
            GameObject ostacolo;
            switch (tipoOstacolo)
            {
                case TipoOstacoloTraffico.Autobus:
                    ostacolo = Instantiate(oggettoAutobus, transform.position, transform.rotation);
                    // The x speed is velocita times the type speed plus delay, all pointing left;
                    // velocita 2, velocitaAutobus 50 and delay 1 give x = -101.
                    ostacolo.GetComponent<Rigidbody>().velocity = new Vector3(-velocita * velocitaAutobus - delay, 0f, 0f);
                    break;
                case TipoOstacoloTraffico.Macchina:
                    ostacolo = Instantiate(oggettoMacchina, transform.position, transform.rotation);
                    ostacolo.GetComponent<Rigidbody>().velocity = new Vector3(-velocita * velocitaMacchina - delay, 0f, 0f);
                    break;
                case TipoOstacoloTraffico.Camion:
                    ostacolo = Instantiate(oggettoCamion, transform.position, transform.rotation);
                    ostacolo.GetComponent<Rigidbody>().velocity = new Vector3(-velocita * velocitaCamion - delay, 0f, 0f);
                    break;
            }
        }
        /// <summary>
        /// Ricarica l'ostacolo in fondo alla sua corsia (l'origine del suo contenitore): un tipo a caso col suo colore,
        /// girato verso il giocatore di turno, che corre incontro alla macchinina alla velocità del traffico per quella del tipo
        /// </summary>
        public void Carica(bool rosso)
        {
            // Integer Random.Range excludes 3, so the cast yields one of the three enum values, 0
            // to 2.
            tipoOstacolo = (TipoOstacoloTraffico)Random.Range(0, 3);
            oggettoAutobus.SetActive(tipoOstacolo == TipoOstacoloTraffico.Autobus);
            oggettoMacchina.SetActive(tipoOstacolo == TipoOstacoloTraffico.Macchina);
            oggettoCamion.SetActive(tipoOstacolo == TipoOstacoloTraffico.Camion);
            Inizializza(tipoOstacolo);

            // Only local z is reset; x and y keep their lane placement.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
            // With rosso the obstacle keeps zero rotation; otherwise it turns 180° around z.
            transform.localRotation = Quaternion.Euler(0f, 0f, rosso ? 0f : 180f);
            float velocitaTipo = tipoOstacolo == TipoOstacoloTraffico.Autobus ? velocitaAutobus
                : tipoOstacolo == TipoOstacoloTraffico.Macchina ? velocitaMacchina : velocitaCamion;
            // Rigidbody.velocity is in world space, so this +z velocity does not follow the
            // rotation set above; velocita 2 and velocitaCamion 40 give 80 along z.
            GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, velocita * velocitaTipo);
        }
        public void Inizializza(TipoOstacoloTraffico tipoOstacolo)
        {
            switch (tipoOstacolo)
            {
                // An Autobus keeps its sprite colour. A Macchina or Camion takes a random tint
                // from coloriRandom, which must not be empty for those two types.
                case TipoOstacoloTraffico.Autobus:
                    break;
                case TipoOstacoloTraffico.Macchina:
                    meshMacchina.color = coloriRandom[Random.Range(0, coloriRandom.Length)];
                    break;
                case TipoOstacoloTraffico.Camion:
                    meshCamion.color = coloriRandom[Random.Range(0, coloriRandom.Length)];
                    break;
            }
        }
    }
}
