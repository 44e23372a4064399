/*
 * Shows how many downloads a coming game has toward a target, with both numbers read from web
 * addresses. OnEnable fetches once and resets the blocks through DisattivaBarre; Update fetches
 * again on a timer when refreshAutomatico is set, without that reset. Each fetch takes the target
 * from a BisogniGioco if one is present, reuses or creates a NetworkManager, sends a GET to
 * urlNumeroDownload and passes the reply to CalcolaDownload, which writes the count and the
 * slider. A count of 42 instead asks scriptScaricaValore to fetch a new target from
 * urlNumeroDownloadNecessari, which ValoreDownloadNecessariScaricato takes in.
 */
using System.Globalization;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class NewGameComing : MonoBehaviour
{
	[Header("Inspector:")]
	[Header(" ")]
	public string urlNumeroDownload;
	public string urlNumeroDownloadNecessari;
	public int downloadNecessari;
	public bool refreshAutomatico;
	/// <summary>
	/// In seconds, since the timer adds Time.deltaTime.
	/// </summary>
	[EnableIf("refreshAutomatico")] public float tempoRefreshAutomatico;
	[ReadOnly] public int downloadAttuali;
	[Space(1)]
	[Header(" ")]
	public GameObject blocco_barraDownload; //attivo falso
	public GameObject blocco_gameInDevelopment; //attivo vero
	public GameObject pivotOggetto;
	public Transform limiteCoordinataSotto;

	[Header(" ")]
	[Header("Collegamenti")]
	public TMP_Text scrittaDownloadAttuali;
	public TMP_Text scrittaDownloadNecessari;
	public Slider sliderBarraDownload;
	public ScaricaValoreInternet scriptScaricaValore;

	[ButtonInspector("PrendiDownload", "bool", "false")] [SerializeField] private bool inspector_bottone_26;

	private NetworkManager networkManager;
	private float timerRefreshAutomatico;

	private void Update()
	{
		if (refreshAutomatico)
		{
			timerRefreshAutomatico += Time.deltaTime;
			if (timerRefreshAutomatico > tempoRefreshAutomatico)
			{
				// Reset to zero, so any time past the threshold is dropped.
				timerRefreshAutomatico = 0;
				PrendiDownload(false);
			}
		}
	}

	private void OnEnable()
	{
		PrendiDownload(true);
	}
	
	public void PrendiDownload(bool disattivaBarre)
	{
		BisogniGioco bisogni = GetComponent<BisogniGioco>();
		if (bisogni != null)
		{
			// The cast truncates, so a fractional requirement is rounded toward zero.
			downloadNecessari = (int)bisogni.extraFeature.downloadNecessari;
		}

		CreaNetworkManager();
		if(disattivaBarre)
		{
			DisattivaBarre();
		}
		ScaricaDownload();
	}

	/// <summary>
	/// Needs a BottoneGioco on this object and a LimitaOggettoPivot and a TextColor on
	/// pivotOggetto; the pivot's lower limit becomes the world y of limiteCoordinataSotto.
	/// </summary>
	private void DisattivaBarre()
	{
		blocco_barraDownload.SetActive(false);
		blocco_gameInDevelopment.SetActive(true);
		BottoneGioco bottoneGioco = GetComponent<BottoneGioco>();
		bottoneGioco.numeroAttivazioniMenu = 1;
		bottoneGioco.gameComing = true;
		LimitaOggettoPivot limitaOggettoPivot = pivotOggetto.GetComponent<LimitaOggettoPivot>();
		limitaOggettoPivot.limiteSotto = limiteCoordinataSotto.position.y;
		TextColor textColor = pivotOggetto.GetComponent<TextColor>();
		textColor.canScrible = false;
	}


	private void CreaNetworkManager()
	{
		// A single NetworkManager is kept, on a GameObject created on first use; later calls reset
		// its text instead of creating another.
		if (networkManager != null)
		{
			networkManager.ResetUnityWebRequestText();
		}
		else
		{
			GameObject managerNetGameObject = new GameObject();
			networkManager = managerNetGameObject.AddComponent<NetworkManager>();
		}
	}

	private void ScaricaDownload()
	{
		networkManager.Start_UriRichiestaString_Text(urlNumeroDownload, UntiyWebRequestText.RequestType.GET,
				(string numero) =>
				{
					CalcolaDownload(numero);
				});
	}

	private void CalcolaDownload(string numeroDownloadStringa)
	{
		try
		{
			// Parsed as a float with invariant culture, so a reply like "1234.7" reads the same
			// under any device locale; the cast then truncates it to 1234.
			downloadAttuali = (int)float.Parse(numeroDownloadStringa.ToString(), CultureInfo.InvariantCulture);
			if (scrittaDownloadAttuali != null)
			{
				scrittaDownloadAttuali.text = downloadAttuali.ToString();
			}

			if (downloadAttuali == 666)
			{
			}
			else if (downloadAttuali == 42)
			{
				scriptScaricaValore.urlValoreDaScaricare = urlNumeroDownloadNecessari;
				scriptScaricaValore.ScaricaValore();
			}
			else
			{
				if (sliderBarraDownload != null)
				{
					// Multiplies before the integer division, so 30 of 120 gives 3000 / 120 = 25
					// rather than 0.
					sliderBarraDownload.value = (downloadAttuali * 100) / downloadNecessari;
				}
			}
		}
		catch
		{
		}
	}

	public void ValoreDownloadNecessariScaricato(string valore)
	{
		try
		{
			int n = (int)float.Parse(valore.ToString(), CultureInfo.InvariantCulture);
			downloadNecessari = n;
			DisattivaBarre();
			// Reruns the display with the stored count against the new target.
			CalcolaDownload(downloadAttuali.ToString());
			if (scrittaDownloadNecessari != null)
			{
				scrittaDownloadNecessari.text = n.ToString();
			}
			if (sliderBarraDownload != null)
			{
				sliderBarraDownload.value = (downloadAttuali * 100) / downloadNecessari;
			}
		}
		catch { }
	}
}
