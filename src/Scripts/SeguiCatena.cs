/*
 * Moves the object each frame a fraction of the way toward target, stopping while it is within
 * distanzaMinima.
 */
using UnityEngine;

public class SeguiCatena : MonoBehaviour
{
    public Transform target;
    public float velocitaFollow;
    public float distanzaMinima;
    private Transform myTrans;

    void Start()
    {
        myTrans = GetComponent<Transform>();
    }

    void Update()
    {
        Vector3 posizioneRagionevole = target.position - myTrans.position;
        // Squared lengths are compared so no square root is needed; e.g. distanzaMinima 2 stops
        // movement while the squared gap is under 4.
        if(posizioneRagionevole.sqrMagnitude < distanzaMinima * distanzaMinima)
        {
            return;
        }
        Vector3 posizioneDaSegnare = myTrans.position + posizioneRagionevole;
        myTrans.position = Vector3.Lerp(myTrans.position, posizioneDaSegnare, Time.deltaTime * velocitaFollow);
    }
}
