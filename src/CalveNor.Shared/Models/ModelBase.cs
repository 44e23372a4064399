using UnityEngine;

namespace CalveNor.Shared.Models
{
    /// <summary>
    /// Base dei modelli che si salvano nei PlayerPrefs: ognuno carica e salva i propri valori.
    /// </summary>
    internal abstract class ModelBase
    {
        private protected virtual string storageName
        {
            get
            {
                return GetType().Name;
            }
        }

        internal abstract void Load();

        internal virtual void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
