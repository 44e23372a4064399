/*
 * Serializable shape of one level layer, with its content given as an array of row strings.
 */
using System;

namespace CalveNor.TalviDex.TapMatch.Levels.Model.Jsons
{
    [Serializable]
    public class LayerJson
    {
        public string[] rows;
    }
}
