using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu per scegliere la difficoltà della CPU prima di giocare contro di lei.
/// </summary>
public class MenuSelettoreDifficolta : MenuInterfaccia
{
    public Slider slider;
    public TMP_Text difficoltaButton;

    public void Awake()
    {
        slider.onValueChanged.AddListener(OnSliderChanged);
    }

    public override void Apri()
    {
        base.Apri();
        slider.value = PlayerPrefs.GetInt("DifficolatAi", (int)Controller.Instance.impostazioneDifficolta);
        OnSliderChanged(slider.value);
    }

    public virtual void OnSliderChanged(float value)
    {
        PlayerPrefs.SetInt("DifficolatAi", (int)value);
        difficoltaButton.text = ((Difficolta)value).ToString();
    }

    /// <summary>
    /// Bottone "Gioca": si gioca contro la CPU alla difficoltà scelta
    /// </summary>
    public void Gioca()
    {
        Chiudi();
        ControllerMenu.Instance.menuGiocoSelezionato.Chiudi();
        ControllerMenu.Instance.EntraInGioco();
        Controller.Instance.GiocoPlayerVSCPU((Difficolta)(int)slider.value);
    }
}
