using System;
using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// L'aspetto del Block Puzzle: l'impostazione grafica (la tabella colori del color grading) e l'immagine di sfondo
    /// </summary>
    public class BlockPuzzleSO : ScriptableObject
    {
        public Setting setting;
        /// <summary>
        /// An asset cannot hold a scene object, so this must be a prefab or another asset.
        /// </summary>
        public GameObject backgroundImage;

        [Serializable]
        public class Setting
        {
            public Texture colorLut;
        }
    }
}
