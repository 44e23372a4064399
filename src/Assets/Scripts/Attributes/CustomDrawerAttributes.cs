using System;
using UnityEngine;

// Attributi per i drawer personalizzati dell'inspector: conservano solo i valori, il disegno lo fa l'editor.

public class LineHorizontal : PropertyAttribute
{
    public int livelloIndentazione;
    public float padding;
    public float thickness;
    public bool rectFrom0;
    public float lunghezza;

    public LineHorizontal(float padding = 1, float thickness = 1, bool rectFrom0 = true, float lunghezza = 0,
        float indentazione = 0)
    {
        this.padding = padding;
        this.thickness = thickness;
        this.rectFrom0 = rectFrom0;
        this.lunghezza = lunghezza;
        // Together the two clamps keep the level in 0..3 and turn negatives into 0. The cast
        // truncates first, so 2.9 gives 2, -0.5 gives 0 and 5 gives 3.
        livelloIndentazione = Mathf.Clamp(Mathf.Clamp((int)indentazione, -3, 3), 0, 3);
    }
}

/// <summary>
/// Linea orizzontale che si può mettere insieme ad altri attributi sullo stesso campo.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class LineHorizontalStackable : PropertyAttribute
{
}

/// <summary>
/// Il campo si vede nell'inspector ma non si può modificare.
/// </summary>
public class ReadOnly : PropertyAttribute
{
}

/// <summary>
/// Tipi di condizione che non dipendono da un campo.
/// </summary>
public enum EnableIfType
{
    IsAndroidPlatform
}

/// <summary>
/// Il campo è attivo (o visibile) solo se i campi/metodi nominati sono veri (o uguali al valore dato).
/// </summary>
public class EnableIfAttribute : PropertyAttribute
{
    public enum Action
    {
        Show,
        Hide
    }

    /// <summary>
    /// The constructors that take no condition set an empty array rather than null. Only passing
    /// null to the string[] constructor leaves it null.
    /// </summary>
    public string[] condizioni;
    /// <summary>
    /// Each constructor sets at most one of valore, azione and tipo. The others stay null, and the
    /// nullable types let null mean not given.
    /// </summary>
    public object valore;
    public Action? azione;
    public EnableIfType? tipo;
    /// <summary>
    /// No constructor changes this, so only a named argument on the attribute can make it false.
    /// </summary>
    public bool startingState = true;

    public EnableIfAttribute()
    {
        condizioni = new string[0];
    }

    public EnableIfAttribute(string condizione)
    {
        condizioni = new[] { condizione };
    }

    public EnableIfAttribute(string[] condizioni)
    {
        this.condizioni = condizioni;
    }

    public EnableIfAttribute(string condizione, object valore)
    {
        condizioni = new[] { condizione };
        this.valore = valore;
    }

    public EnableIfAttribute(string condizione, Action azione)
    {
        condizioni = new[] { condizione };
        this.azione = azione;
    }

    public EnableIfAttribute(EnableIfType tipo)
    {
        condizioni = new string[0];
        this.tipo = tipo;
    }
}

/// <summary>
/// Il campo è attivo solo in play mode.
/// </summary>
public class EnableInPlayMode : PropertyAttribute
{
}

/// <summary>
/// Disegna al posto del campo un bottone che chiama il metodo nominato.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class ButtonInspector : PropertyAttribute
{
    public string name;
    public string functionName;
    public string args;
    public bool soloInPlayMode;
    public string nomeColoreDefault;

    /// <param name="nome">testo del bottone (o nome del metodo se è l'unico)</param>
    /// <param name="nomeMetodo">metodo da chiamare (o descrizione)</param>
    /// <param name="args">argomento passato al metodo</param>
    public ButtonInspector(string nome = null, string nomeMetodo = null, string args = null)
    {
        name = nome;
        // With no method name the label doubles as the method name: ButtonInspector("Reset") shows
        // Reset and calls Reset.
        functionName = string.IsNullOrEmpty(nomeMetodo) ? nome : nomeMetodo;
        this.args = args;
    }

    /// <summary>
    /// This constructor leaves args null. nomeColoreDefault is set by no constructor, only by a
    /// named argument.
    /// </summary>
    public ButtonInspector(string nomeMetodo, bool soloInPlayMode, string nome = null)
    {
        functionName = nomeMetodo;
        // Here only a null label falls back to the method name, so an empty nome stays an empty
        // label.
        name = nome ?? nomeMetodo;
        this.soloInPlayMode = soloInPlayMode;
    }
}

/// <summary>
/// Colora lo sfondo del campo nell'inspector.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class Colorato : PropertyAttribute
{
    /// <summary>
    /// Defaults to opaque white when no color is given.
    /// </summary>
    public Color32 colore = new Color32(255, 255, 255, 255);
    public string esadecimale;
    public bool spazio = true;
    public bool conIndentazione;

    public Colorato()
    {
    }

    public Colorato(int r, int g, int b, int a = 255)
    {
        // Casting int to byte keeps the low 8 bits, so out-of-range channels wrap instead of
        // clamping: 300 becomes 44 and -1 becomes 255.
        colore = new Color32((byte)r, (byte)g, (byte)b, (byte)a);
    }

    public Colorato(string esadecimale)
    {
        // The string is stored unparsed and colore stays white.
        this.esadecimale = esadecimale;
    }
}

/// <summary>
/// Intestazione che si può mettere insieme ad altri attributi sullo stesso campo.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderStackable : PropertyAttribute
{
    public string testo;
    public bool spaceBefore;
    /// <summary>
    /// No constructor parameter sets this; use a named argument on the attribute.
    /// </summary>
    public bool spaceAfter;

    public HeaderStackable(string testo = null, bool spaceBefore = false)
    {
        this.testo = testo;
        this.spaceBefore = spaceBefore;
    }
}

/// <summary>
/// Spazio che si può mettere insieme ad altri attributi sullo stesso campo.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class SpaceStackable : PropertyAttribute
{
    public float altezza;

    public SpaceStackable(float altezza = 8)
    {
        this.altezza = altezza;
    }
}

/// <summary>
/// Range che si può mettere insieme ad altri attributi sullo stesso campo, con passo opzionale.
/// </summary>
public class RangeStackable : PropertyAttribute
{
    public float min;
    public float max;
    public float passo;

    /// <summary>
    /// With no arguments the range is 0..1. min greater than max is not checked here.
    /// </summary>
    public RangeStackable(float min = 0, float max = 1, float passo = 0)
    {
        this.min = min;
        this.max = max;
        this.passo = passo;
    }
}

/// <summary>
/// Toggle con la spunta a sinistra, usato come titolo di una sezione.
/// </summary>
public class ToggleSinistra : PropertyAttribute
{
    public string testo;

    public ToggleSinistra(string testo = null)
    {
        this.testo = testo;
    }
}

/// <summary>
/// Toggle disegnato come bottone.
/// </summary>
public class ToggleBottone : PropertyAttribute
{
    public string testo;

    public ToggleBottone(string testo = null)
    {
        this.testo = testo;
    }
}

/// <summary>
/// Lista riordinabile nell'inspector.
/// </summary>
public class Reordable : PropertyAttribute
{
    public string iconPath;
    public string displayValue;
}

/// <summary>
/// Indenta il campo.
/// </summary>
public class Indent : PropertyAttribute
{
}

/// <summary>
/// Mostra i campi della classe serializzata senza il foldout.
/// </summary>
public class Unfold : PropertyAttribute
{
}

/// <summary>
/// Chiama il metodo nominato quando il valore cambia nell'inspector.
/// </summary>
public class OnValueChanged : PropertyAttribute
{
    public string nomeMetodo;

    public OnValueChanged(string nomeMetodo)
    {
        this.nomeMetodo = nomeMetodo;
    }
}

/// <summary>
/// Mostra l'etichetta del campo.
/// </summary>
public class Label : PropertyAttribute
{
}

/// <summary>
/// Nasconde l'etichetta del campo.
/// </summary>
public class NoLabel : PropertyAttribute
{
}
