/*
 * Turns its GameObject toward a point every LateUpdate, in edit mode as well as in play mode. Look
 * takes the target's position, or the main camera's when no target is set, and then aligns an
 * axis, faces away, or faces the point directly. It finally zeroes any locked local Euler angles.
 * PrendiReferences caches the transform so that edit-mode calls also have it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAt : MonoBehaviour
{
    public bool guardaCamera;
    [EnableIf("guardaCamera"), Tooltip("Se è settato a null la Camera diventa il target da guardare")]
    public Transform target;
    
    [HeaderStackable]
    [Space]
    [SerializeField]
    private bool inspector_header_19;
    [Tooltip("Fa un semplice gira con y mantenendo l'asse z")]
    public bool allineaAsseTarget;
    [Tooltip("Asse Up Utilizzato per il LookAtUntill")]
    public Asse asseLocalUp;
    [Tooltip("true inizia in Play Mode")]
    public bool soloOnStart;
    [Tooltip("UsaNegative: basta mettere in negative l'asse di riferimento di chi guarda, useRight fa il punto opposto")]
    public bool invertiAsse;
    [Header ("Blocca Asse di Rotazione Locale")]
    public bool x;
    public bool y;
    public bool z;
    [Header ("Debug")]
    public bool eseguiInEditMode;

    private Transform myTrans;

    #region Unity Methods

    // Use this for initialization
    private void Start()
    {
        PrendiReferences();
    }

    private void LateUpdate()
    {
        // Without soloOnStart, Look also runs in edit mode. With it set, Look runs only while the
        // application is playing, but then on every frame.
        if (!soloOnStart)
        {
            Look();
        }
        else if (Application.isPlaying)
        {
            Look();
        }

        // Runs after Look and only fills myTrans if Start has not already done so.
        PrendiReferences();
    }
    #endregion

    #region Methods

    public void Look()
    {
        Vector3 lookpos;

        if (target != null)
        {
            lookpos = target.position;
        }
        else
        {
            // With no target, Camera.main is used, so the scene needs a camera tagged MainCamera.
            lookpos = Camera.main.transform.position;
        }

        if (allineaAsseTarget)
        {
            myTrans.AllineaAsse(lookpos, asseLocalUp);
        }
        else if(invertiAsse)
        {
            // Mirrors the target through this object's position so that it faces the opposite way:
            // an object at (0,0,0) with a target at (1,0,0) looks at (-1,0,0).
            myTrans.LookAt(2 * myTrans.position - lookpos);
        }
        else
        {
            myTrans.LookAt(lookpos);
        }
       
        // Locks act on the local Euler angles after the look, so a locked y cancels any turn
        // around local y toward the point.
        Vector3 vettore = myTrans.localRotation.eulerAngles;

        if (x)
        {
            vettore.x = 0;
        }
        if (y)
        {
            vettore.y = 0;
        }
        if (z)
        {
            vettore.z = 0;
        }
        myTrans.localRotation = Quaternion.Euler(vettore);
    }



    private void Reset()
    {
        myTrans = transform;
    }

    private void PrendiReferences()
    {
        if (myTrans == null)
        {
            myTrans = transform;
        }
    }

    #endregion
}
