using System;

/// <summary>
/// Un valore di impostazione (locale o remoto) letto e scritto tramite value.
/// </summary>
[Serializable]
public class SettingValue<T>
{
    public T value;

    public SettingValue()
    {
    }

    public SettingValue(T value)
    {
        this.value = value;
    }
}
