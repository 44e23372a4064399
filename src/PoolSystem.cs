using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Linq;

/// <summary>
/// Keeps prefab instances and hands out inactive ones, so objects are reused instead of being
/// created and destroyed.
/// </summary>
public class PoolSystem : MonoBehaviour
{

	#region Variabili Pubbliche
	#region Variabili di pool
	/// <summary>
	/// GameObject da istanziare n volte in init, per popolare gli oggetti
	/// </summary>
	[Tooltip("GameObject da istanziare n volte in init")]
	public GameObject					prefab;
	/// <summary>
	/// Disattiva il prefab
	/// </summary>
	[Tooltip("Disattiva il prefab")]
	public bool							disattivaPrefab		= true;
	/// <summary>
	/// Numero degli oggetti da "popolare" la pool. Può essere fatto manualmente dall'utente
	/// </summary>
	[Tooltip("Numero degli oggetti da popolare la pool. Può essere fatto manualmente dall'utente")]
	public int							numeroOggetti		= 0;
	[Tooltip("Disattiva tutti gli oggetti contenuti nella pool")]
	public bool							disattivaOggettiPool= true;
	[Tooltip("Parent transform degli oggetti nella pool")]
	public Transform					container;
	/// <summary>
	/// Inizializza la piscina all'avvio dello script
	/// </summary>
	[Tooltip("Inizializza la piscina all'avvio dello script")]
	public bool							onStart				= true;
	[Tooltip("Se impostato su true, nel momento in cui la GetItemDisponibile trova la pool troppo piccola, aggiunge il nuovo elemento alla pool.")]
	public bool							canExpand			= true;
	[ReadOnly]
	public bool							inizializzato		= false;
	#endregion

	#region Varibili Delay
	/// <summary>
	/// Durata del ciclo di attesa del controllo sulla vita dell'oggetto
	/// </summary>
	[Header("Rit. se trovato un oggetto morto")]
	public float						delay				= 1f;
	/// <summary>
	/// Yield durante la creazione delle istanze
	/// </summary>
	[Tooltip("La durata, in frames, per il quale l'oggetto aspetta prima di proseguire con l'istanziazione dell'oggetto successivo nel caso in cui il prefab sia un oggetto pesante")]
	public float						tempoYieldCiclo		= 0.0f;
	#endregion

	#region Variabili rilevanti per l'Init
	[Header("Funzioni")]
	public UnityEvent					callbackInizializzazione;
	#endregion

	#region variabili di riferimento
	[Tooltip("Riferimento alla lista degli oggetti contenuti nella pool")]
	public GameObject[]					oggettiPool;
	#endregion
	#endregion

	/// <summary>
	/// Controllo di sicurezza sull'inizializzazione della pool
	/// </summary>
	private void Start()
	{
		if(this.onStart == true)
		{
			this.Inizializza();
		}
	}

	#region Metodi Pubblici
	/// <summary>
	/// Inizializza la pool istanziando numeroOggetti prefab
	/// </summary>
	public void Inizializza([Optional]Action callbackInizializzazioneRuntime)
	{
		StartCoroutine(InizializzaCoroutine(callbackInizializzazioneRuntime));
	}

	IEnumerator InizializzaCoroutine([Optional]Action callbackInizializzazioneRuntime)
	{
		// numeroOggetti 0 gives an empty pool. Objects then come only from expansion in
		// GetItemDisponibile.
		this.oggettiPool = new GameObject[this.numeroOggetti];

		// Istanza numeroOggetti prefab
		for (int i = 0; i < this.oggettiPool.Length; i++)
		{
			// With no prefab, the slots stay null. The lookups below skip null slots.
			if(this.prefab != null)
			{
				GameObject oggettoDaIstanziare = Instantiate(this.prefab);
				oggettoDaIstanziare.transform.SetParent(this.container);
				this.oggettiPool[i] = oggettoDaIstanziare;
				if(this.disattivaOggettiPool == true)
				{
					oggettoDaIstanziare.SetActive(false);
				}
			}
			// tempoYieldCiclo is read as milliseconds of unscaled time. The coroutine yields once
			// per slot even at 0, so filling N slots takes at least N frames.
			yield return new WaitForSecondsRealtime(tempoYieldCiclo / 1000);
		}

		if(this.disattivaPrefab == true && this.prefab != null)
		{
			this.prefab.SetActive(false);
		}

		// A runtime callback takes precedence, and the Inspector UnityEvent is then not invoked.
		if (callbackInizializzazioneRuntime != null)
		{
			callbackInizializzazioneRuntime();
		}else
		{
			if (this.callbackInizializzazione != null)
			{
				this.callbackInizializzazione.Invoke();
			}
		}
		
		// This is set only after the callback, so the callback still sees inizializzato false and
		// DisattivaTutti does nothing until then.
		this.inizializzato = true;

		yield break;
	}

	/// <summary>
	/// Restituisce il primo oggetto inattivo della pool
	/// </summary>
	/// <returns>GameObject inattivo</returns>
	public GameObject GetItemDisponibile()
	{
		// ricerca dell'oggetto disponibile nella pool
		for (int i = 0; i < this.oggettiPool.Length; i++)
		{
			// activeInHierarchy is also false for an object whose parent is inactive. Such an
			// object counts as available even if it is active itself.
			if(this.oggettiPool[i] != null && this.oggettiPool[i].activeInHierarchy == false)
			{
				return this.oggettiPool[i];
			}
		}

		// non c'è nessun oggetto disattivo ma si vuole che sia possibile espandere la pool
		if (this.canExpand == true)
		{
			GameObject oggettoDaIstanziare = Instantiate(this.prefab);
			
			oggettoDaIstanziare.transform.SetParent(this.container);
			
			if( this.disattivaOggettiPool == true )
			{
				oggettoDaIstanziare.SetActive(false);
			}

			// Append with ToArray copies the whole array on every expansion.
			this.oggettiPool = this.oggettiPool.Append(oggettoDaIstanziare).ToArray();
			
			return this.oggettiPool[this.oggettiPool.Length - 1];
		}
		
		// This is reached only when every slot is in use and expansion is off.
		return null;
	}

	public GameObject Istanzia(Vector3 posizione)
	{
		// Always uses the identity rotation, ignoring the Euler option.
		return this.Instantiate(posizione, Quaternion.identity, false, Vector3.zero);
	}

	public GameObject Istanzia(Vector3 posizione, Vector3 rotazioneLocale)
	{
		Quaternion rotazione = Quaternion.Euler(rotazioneLocale);
		return this.Instantiate(posizione, rotazione, false, Vector3.zero);
	}

	public GameObject Instantiate(Vector3 posizione)
	{
		return this.Instantiate(posizione, Quaternion.identity, false, Vector3.zero);
	}

	public GameObject Instantiate(Vector3 posizione, Vector3 rotazioneLocale)
	{
		Quaternion rotazione = Quaternion.Euler(rotazioneLocale);
		return this.Instantiate(posizione, rotazione, false, Vector3.zero);
	}

	public GameObject Instantiate(Vector3 posizione, Quaternion rotazione, [Optional, DefaultParameterValue(false)]bool usaRotazioneInEulerAngles, [Optional]Vector3 rotazioneEuler)
	{
		GameObject oggettoDaInstanziare = this.GetItemDisponibile();
		if(oggettoDaInstanziare != null)
		{
			// Deactivating before moving means the activation below makes enable callbacks run
			// with the final position and rotation.
			oggettoDaInstanziare.SetActive(false);
			// posizione is in the container's local space and is converted to world space here.
			oggettoDaInstanziare.transform.position = container.TransformPoint(posizione);

			if(usaRotazioneInEulerAngles == true)
			{
				oggettoDaInstanziare.transform.localRotation = Quaternion.identity;
				oggettoDaInstanziare.transform.localRotation = Quaternion.Euler(rotazioneEuler);
			}else
			{
				oggettoDaInstanziare.transform.localRotation = rotazione;
			}
			oggettoDaInstanziare.SetActive(true);
		}
		
		return oggettoDaInstanziare;
	}
	/// <summary>
	/// Restituisce l'oggetto alla pool: lo disattiva e lo rimette nel container
	/// </summary>
	public void Ricicla(GameObject oggetto)
	{
		oggetto.SetActive(false);
		oggetto.transform.SetParent(this.container);
	}

	/// <summary>
	/// Numero degli oggetti della pool attivi in questo momento
	/// </summary>
	public int GetNumeroOggettiAttivi()
	{
		int attivi = 0;
		for (int i = 0; i < this.oggettiPool.Length; i++)
		{
			// This counts activeSelf, while GetItemDisponibile checks activeInHierarchy, so the
			// two can disagree under an inactive parent.
			if (this.oggettiPool[i] != null && this.oggettiPool[i].activeSelf == true)
			{
				attivi++;
			}
		}
		return attivi;
	}
	#endregion

	#region Metodi Privati
	/// <summary>
	/// Disattiva tutti gli oggetti della pool. Non funziona se non è stato inizializzato, utilizzare prima Inizializza()
	/// </summary>
	public void DisattivaTutti()
	{
		if(inizializzato == true)
		{
			for (int i = 0; i < oggettiPool.Length; i++)
			{
				oggettiPool[i].SetActive(false);
			}
		}
		
	}
	#endregion

	private void Reset()
	{
		// Defaults the container to the first child, or to this object when it has no children.
		if( transform.childCount > 0 )
		{
			this.container = this.transform.GetChild(0);
		}else
		{
			this.container = this.transform;
		}
	}
}
