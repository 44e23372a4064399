/*
 * On Unity's Start, begins the AddPopupsCo coroutine on this container.
 */
using Shared.Constants;
using Shared.Extensions;
using Shared.Utils;
using UnityEngine;

namespace CalveNor.Shared.Views
{
    internal partial class PopupsContainer : MonoBehaviour
    {
        internal void Start()
        {
            StartCoroutine(AddPopupsCo());
        }
    }
}
