/*
 * Popup view that overrides the base PopupView's Awake and its open and close animation
 * coroutines, and keeps a Transizione reference.
 */
using UnityEngine;
using System.Collections;

namespace CalveNor.Shared.LorrariaBlu{

	internal class LorrariaBluPopupView : CalveNor.Shared.Views.PopupView
	{
		private Transizione transizione;
		internal override void Awake () {}

		internal override IEnumerator AnimateOpenCo () {
			return null;
		}

		internal override IEnumerator AnimateCloseCo () {
			return null;
		}
	}

}
