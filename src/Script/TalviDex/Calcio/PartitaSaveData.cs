using System;
using UnityEngine;

namespace CalveNor.TalviDex.Calcio{

    /// <summary>
    /// I dati salvati delle partite di calcio (i goal segnati e i punti che vale un goal) e i valori salvati per chiave,
    /// come il giocatore di una squadra ("players_1", "players_2"): i dati criptati col SaveManager, i valori nei PlayerPrefs.
    /// </summary>
    [Serializable]
    public class PartitaSaveData{

        private const string CHIAVE = "PartitaSaveData";

        public int goal; //I goal segnati in tutte le partite
        public int puntiGoal = 1; //I punti che vale un goal

        //I dati salvati, o quelli nuovi se non c'è ancora un salvataggio (o se è danneggiato)
        public static PartitaSaveData current => (SaveManager.Esiste(CHIAVE, false) ? SaveManager.Carica<PartitaSaveData>(CHIAVE) : null) ?? new PartitaSaveData();

        public void Save(){
            SaveManager.Salva(CHIAVE, this);
        }

        public bool HasKey(string chiave){
            return PlayerPrefs.HasKey(chiave);
        }

        public T GetValue<T>(string chiave){//Il valore salvato col pacchetto di LorrariaFramework.ConvertiInStringa
            return LorrariaFramework.ConvertiInOggetto<T>(PlayerPrefs.GetString(chiave));
        }
    }
}
