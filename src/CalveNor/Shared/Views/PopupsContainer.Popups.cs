using System.Collections;
using Shared.Constants;
using UnityEngine;

namespace CalveNor.Shared.Views
{
    internal partial class PopupsContainer
    {
        /// <summary>
        /// Puts a hidden copy of each popup prefab in the container, one a frame
        /// </summary>
        private IEnumerator AddPopupsCo()
        {
            foreach (var prefab in Resources.LoadAll<PopupView>(ResourcePaths.POPUPS))
            {
                var popup = Instantiate(prefab, transform);
                popup.name = prefab.name;
                popup.SetVisible(false);
                // Instantiating one popup per frame spreads the cost. The name is reset so it
                // matches the prefab's, without Unity's "(Clone)" suffix.
                yield return null;
            }
        }
    }
}
