/*
 * Instantiates a named resource and destroys it on demand, holding at most one instance at a time.
 */
using UnityEngine;

public class IstanziaRisorsa : MonoBehaviour
{
    public string nomeRisorsa;
    [ReadOnly] public GameObject oggettoIstanziato;
    [ButtonInspector()]
    [SerializeField] private bool inspector_bottone_10;
    [ButtonInspector()]
    [SerializeField] private bool inspector_bottone_11;

    public void Istanzia()
    {
        if (nomeRisorsa != null)
        {
            // An existing instance blocks a second load, so repeated calls create nothing new.
            if (oggettoIstanziato == null)
                oggettoIstanziato = Utility.CaricaRisorsaDaFolderEIstanzia(nomeRisorsa);
        }
    }

    public void Distruggi()
    {
        if (oggettoIstanziato != null)
        {
            DestroyImmediate(oggettoIstanziato);
            // Cleared so Istanzia can load again.
            oggettoIstanziato = null;
        }
    }
}
