/*
 * Shows one of several translated strings on a UI text. When Cambia finds the entry whose indice
 * matches the current one, it picks a random new index and tweens the object to a random scale,
 * position and rotation. Update rewrites the text every frame from the current index, so the new
 * string appears on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScrittaScherzosa : MonoBehaviour {
    public Traduzione_UI scrittaTraduzione;
    public StringaTradotta[] stringhe;
    public Transform posizioneCambio;
    public Transform posizioneRitorno;
    int indice;
    bool scrittaCambiata;
    public void Update()
    {
        // Prefers the TextMeshPro field; the legacy Text is used only when no TMP component is
        // assigned.
        if(scrittaTraduzione.textMP != null)
            scrittaTraduzione.textMP.text = stringhe[indice].GetStringaTradotta();
        else if (scrittaTraduzione.text != null)
            scrittaTraduzione.text.text = stringhe[indice].GetStringaTradotta();
    }



    public void Cambia(){
        
        foreach(StringaTradotta stringa in stringhe)
        {
            if(indice == stringa.indice)
            {
                // Moves to posizioneCambio only on the first matching call, because
                // scrittaCambiata is never reset.
                if(posizioneCambio != null && !scrittaCambiata)
                {
                    LeanTween.moveLocal(gameObject, posizioneCambio.localPosition, 2*stringa.tempoSpostamento);
                    LeanTween.rotateLocal(gameObject, posizioneCambio.localEulerAngles, 2*stringa.tempoSpostamento);
                    scrittaCambiata = true;
                }
                
                indice = Random.Range(0, stringhe.Length);
                LeanTween.scale(gameObject, new Vector3(Random.Range(0.5f,3),Random.Range(0.5f,3),Random.Range(0.5f,3)),stringa.tempoSpostamento);
                LeanTween.moveLocal(gameObject, new Vector3(Random.Range(-100, 100),Random.Range(-100,100),0), stringa.tempoSpostamento*(Random.Range(0.5f,1.5f)));
                LeanTween.rotateLocal(gameObject, new Vector3(0, 0,Random.Range(-360,360)), stringa.tempoSpostamento*3);
            }
        }

    }

}
