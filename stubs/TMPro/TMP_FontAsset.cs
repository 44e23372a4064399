// Stand-in for TextMeshPro's TMP_Asset and TMP_FontAsset (TMPro package): a named font asset with its material; no glyphs.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Asset : ScriptableObject
    {
        public Material material;
    }

    public class TMP_FontAsset : TMP_Asset
    {
    }
}
