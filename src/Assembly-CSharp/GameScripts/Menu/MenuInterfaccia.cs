using UnityEngine;

/// <summary>
/// Base dei menu dell'interfaccia: aprire un menu mostra il suo oggetto, chiuderlo lo nasconde.
/// </summary>
public class MenuInterfaccia : MonoBehaviour
{
    public virtual void Apri()
    {
        gameObject.SetActive(true);
    }

    public virtual void Chiudi()
    {
        gameObject.SetActive(false);
    }

    protected void ShowMenu()
    {
        Apri();
    }

    protected void HideMenu()
    {
        Chiudi();
    }
}
