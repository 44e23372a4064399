using UnityEngine;

public class Segui : MonoBehaviour
{
    public Transform target;
    [Tooltip("Quanto velocemente dovrà seguire il target")]
    public float velocitaFollow;
    [Tooltip("Se il target è una shadow ogni tot viene attivato/disattivato il renderer per far risolvere i problemi")]
    public bool isShadow;
    [Tooltip("Consente il blocco degli assi")]
    public AssiBloccate bloccaAssi;
    [Tooltip("Specchia anche la rotazione, utile per i blood splat")][Space]
    public bool copiaRotazione;
    private Quaternion rotazioneIniziale;
    [System.Serializable]
    public class AssiBloccate
    {
        public bool x;
        public bool y;
        public bool z;
        public bool IsSomethingBlocked()
        {
            if(x == true || y == true || z == true)
            {
                return true;
            }
            return false;
        }
    }
    private Vector3 localOffset;
    private Vector3 offset;
    private bool rendererDisattivato;
    private Transform myTrans;

    void Start()
    {
        myTrans = GetComponent<Transform>();
        if(target != null)
        {
            offset = myTrans.position - target.position;
            localOffset = target.InverseTransformPoint(myTrans.position);
        }
        rotazioneIniziale = myTrans.rotation;
    }

    private void LateUpdate()
    {
        if(target == null)
        {
            return;
        }
        
        #if UNITY_EDITOR
        offset = myTrans.position - target.position;
        localOffset = target.InverseTransformPoint(myTrans.position);
        #endif

        if(target.name.Contains("Shadow"))
        {
            SetRendererAttivo(target.GetComponent<StatoBlobShadow>().scalaFinaleDaPrendere > 0);
        }

        Vector3 posizioneNuovaCalcolata = target.position + offset;
        if(bloccaAssi.x == true)
        {
            posizioneNuovaCalcolata.x = myTrans.position.x;
        }
        if(bloccaAssi.y == true)
        {
            posizioneNuovaCalcolata.y = myTrans.position.y;
        }
        if(bloccaAssi.z == true)
        {
            posizioneNuovaCalcolata.z = myTrans.position.z;
        }
        if(isShadow == false)
        {
            offset = Vector3.Lerp(offset, Vector3.zero, Time.deltaTime * velocitaFollow);
        }
        else
        {
            if(bloccaAssi.IsSomethingBlocked() == true)
            {
                posizioneNuovaCalcolata = Vector3.Lerp(myTrans.position, posizioneNuovaCalcolata, Time.deltaTime * velocitaFollow);
            }
        }

        Posiziona(posizioneNuovaCalcolata);

        if(copiaRotazione == true)
        {
            myTrans.rotation = Quaternion.Lerp(myTrans.rotation, target.rotation * rotazioneIniziale, Time.deltaTime * velocitaFollow);
        }
    }

    private void Posiziona(Vector3 posizione)
    {
        if(target.name.Contains("Shadow") == false)
        {
            myTrans.position = Vector3.Lerp(myTrans.position, posizione, Time.deltaTime * velocitaFollow);
            return;
        }
        //controlla se c'è un altro shadow
        RaycastHit hit;
        Vector3 direzioneTemp = (posizione - myTrans.position).normalized;
        float raggioTemp = 0.7f;
        Physics.SphereCast(myTrans.position, raggioTemp, direzioneTemp, out hit, 1);
        if(hit.transform == null || U.RitornaNomeMeglio(hit.transform) != U.RitornaNomeMeglio(target))
        {
            myTrans.position = Vector3.Lerp(myTrans.position, posizione, Time.deltaTime * velocitaFollow);
            return;
        }
        myTrans.position = Vector3.Lerp(myTrans.position, myTrans.position - hit.normal * 0.5f, Time.deltaTime * velocitaFollow);
    }

    private void SetRendererAttivo(bool val)
    {
        if(rendererDisattivato == (val == false))
        {
            return;
        }
        rendererDisattivato = val == false;
        myTrans.ActivateChildren(val);
    }
}
