using System.Runtime;
using UnityEngine;
using System.IO;

public static class SaveManager
{
    public static string cartellaSalvataggio = "Salvataggio_Welreno";
    public static string estensione = ".save";
    private static string percorso;
    private static bool inizializzato;

    /// <summary>
    /// Preparazione al salvataggio. Chiamare una volta.
    /// </summary>
    /// <param name="percorsoSalvataggio">Determina in che percorso salvare. (Configurabile)</param>
    /// <param name="percorsoManuale">Se special path è su manual, determina quale sia il percorso di salvataggio.</param>
    public static void Inizializza(TipoPercorsoSalvataggio percorsoSalvataggio = TipoPercorsoSalvataggio.Automatico, string percorsoManuale = null)
    {
        // These reset the public fields, so any value assigned to them before this call is
        // replaced.
        cartellaSalvataggio = "Salvataggio_Welreno";
        estensione = ".save";

        // A value not listed here leaves percorso unchanged from any earlier call.
        switch (percorsoSalvataggio)
        {
            case TipoPercorsoSalvataggio.Automatico:
                percorso = Path.Combine(Application.persistentDataPath, cartellaSalvataggio);
                break;
            case TipoPercorsoSalvataggio.Portable:
                percorso = Path.Combine(Application.dataPath, cartellaSalvataggio);
                break;
            case TipoPercorsoSalvataggio.Manuale:
                if (percorsoManuale == null)
                {
                    Debug.LogWarning("Percorso manuale non scritto, salvataggio in Automatico");
                    percorso = Path.Combine(Application.persistentDataPath, cartellaSalvataggio);
                }
                else
                {
                    percorso = Path.Combine(percorsoManuale, cartellaSalvataggio);
                }
                break;
        }

        inizializzato = true;
        // CreateDirectory also creates any missing parent folders, including a manual path that
        // does not exist yet.
        if (!Directory.Exists(percorso)) //Crea la directory di salvataggio
        {
            Debug.Log(percorso);
            Directory.CreateDirectory(percorso);
        }
    }
    /// <summary>
    /// Facoltativa - Prende il percorso di dove verrano salvate le cose.
    /// </summary>
    /// <returns>Percorso come stringa</returns>
    public static string PrendiPercorsoSalvataggio()
    {
        return percorso;
    }
    /// <summary>
    /// Salva variabili all'interno della cartella di salvataggio (.save).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="chiave">chiave nella quale salverrai.</param>
    /// <param name="valore">T eq a [.save].</param>
    /// <returns>IL percorso del file.</returns>
    public static string Salva<T> (string chiave, T valore, bool valoreCriptato = true, bool nomeFileCriptato = false) //Salva
    {
        // This only logs, and the save still proceeds with whatever percorso holds.
        if (!inizializzato)
        {
            Debug.LogError("Inizializzazione errata o non messa");
        }
        if (valoreCriptato == false)
        {
            Debug.LogWarning("Il Salvataggio non è criptato per: " + chiave);
        }

        //Definisce il path del file
        string path = Path.Combine(percorso, nomeFileCriptato ? chiave.GetHashCode().ToString() + estensione : chiave + estensione);

        // Opening the writer truncates any existing file with this name. A file saved with
        // nomeFileCriptato true is named from chiave.GetHashCode(), so Carica, Esiste and Cancella
        // must be called with the same flag to reach it.
        StreamWriter writer = new StreamWriter(path);

        //Serializzazione in Json semplice
        string jsonstring = JsonUtility.ToJson(valore, true);

        // T must be a type JsonUtility can serialize, such as a class or struct with serializable
        // fields.
        if (valoreCriptato)
        {
            // Carica can read this back only with valoreCriptato true and the same Key.presetKey.
            jsonstring = EncryptionLibrary.NewEncrypt(jsonstring, Key.presetKey);
        }

        writer.Write(jsonstring);

        writer.Close();

        return path;
    }

    /// <summary>
    /// Carica variabili all'interno della cartella di salvataggio (.save).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="chiave">chiave dalla quale caricherai.</param>
    /// <returns>T istanziata.</returns>
    public static T Carica<T>(string chiave, bool valoreCriptato = true, bool nomeFileCriptato = false) //Carica
    {
        if (!inizializzato)
        {
            Debug.LogError("Inizializzazione errata o non messa");
        }
        if (valoreCriptato == false)
        {
            Debug.LogWarning("Il Caricamento non è criptato per: " + chiave);
        }

        //Definisce il path del file
        string path = Path.Combine(percorso, nomeFileCriptato ? chiave.GetHashCode().ToString() + estensione : chiave + estensione);

        using (StreamReader reader = new StreamReader(path))
        {
            // The file is read once in either branch. A wrong valoreCriptato flag decrypts plain
            // JSON or parses ciphertext.
            return JsonUtility.FromJson<T>(valoreCriptato ? EncryptionLibrary.NewDecrypt(reader.ReadToEnd(), Key.presetKey) : reader.ReadToEnd());
        }
    }

    /// <summary>
    /// Controlla se esiste il file.
    /// </summary>
    /// <param name="chiave">Percorso nel formato corretto, identico alla funzione di salva.</param>
    /// <returns>Vero se esiste.</returns>
    public static bool Esiste(string chiave, bool criptato = false) //Controlla se esiste il file
    {
        if (!inizializzato)
        {
            Debug.LogError("Inizializzazione errata o non messa");
        }
        // The flag selects only the hashed file name and has no effect on content encryption.
        return File.Exists(Path.Combine(percorso, criptato ? chiave.GetHashCode().ToString() + estensione : chiave + estensione));
    }

    /// <summary>
    /// Cancella un salvataggio.
    /// </summary>
    /// <param name="chiave">Percorso nel formato corretto, identico alla funzione di salva.</param>
    public static bool Cancella(string chiave, bool nomeFileCriptato = false) //Cancella un salvataggio. Chiave = Percorso nel formato corretto, identico alla funzione di salva.
    {
        if (!inizializzato)
        {
            Debug.LogError("Inizializzazione errata o non messa");
        }
        string chiFile = Path.Combine(percorso, nomeFileCriptato ? chiave.GetHashCode().ToString() + estensione : chiave + estensione);
        // Esiste builds the same path from the same flag, so a missing file returns false and is
        // not deleted.
        if (Esiste(chiave, nomeFileCriptato))
        {
            File.Delete(chiFile);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cancella tutti i salvataggi.
    /// </summary>
    public static void CancellaTutto() //Cancella tutti i salvataggi
    {
        if (!inizializzato)
        {
            Debug.LogError("Inizializzazione errata o non messa");
        }
        // This is recursive and also removes files without the .save extension. It throws if the
        // folder is missing.
        Directory.Delete(percorso, true); //Cancella la cartella
        // The folder is recreated empty so later saves can still write into it.
        Directory.CreateDirectory(percorso); //Crea la cartella
    }

    /// <summary>
    /// Prendi il percorso della cartella da cui vengono salvati i dati
    /// </summary>
    /// <returns></returns>
    public static string GetDataPath()
    {
        // This always uses the persistent data path and a fixed folder name. It matches
        // PrendiPercorsoSalvataggio only when Inizializza resolved to that path.
        return Application.persistentDataPath + "/Salvataggio_Welreno";
    }
}
