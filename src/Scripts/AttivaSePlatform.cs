using UnityEngine;

public class AttivaSePlatform : MonoBehaviour
{
    public RuntimePlatform attivaSe;

    /// <summary>
    /// Se non c'è il match di piattaforma mi faccio il delete del gameobject.
    /// </summary>
    private void Start() {
        // In the editor the platform is the editor's, so the object is destroyed unless an editor
        // value is chosen.
        if (Application.platform!= attivaSe) Destroy(gameObject);
    }
}
