using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// Un birillo per il deformatore che lo segue: il deformatore (la tottorella del birillo in testa) tiene in tottorelle
    /// quelle dei birilli in gioco; tottorelleRimosse ricorda le altre per quando si rifà la lista. fallito: il birillo è
    /// caduto nel frame.
    /// </summary>
    public class Tottorella : MonoBehaviour
    {
        public Tottorella deformatore;
        public List<Tottorella> tottorelle = new List<Tottorella>();
        public List<Tottorella> tottorelleRimosse = new List<Tottorella>();
        [ReadOnly] public bool fallito;

        /// <summary>
        /// Ricorda le altre tottorelle del deformatore
        /// </summary>
        public void BackupTottorelle()
        {
            tottorelleRimosse = deformatore.tottorelle.Where(tottorella => tottorella != this).ToList();
        }
    }
}
