using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.PopIt
{
	public class PopitGameAI : MonoBehaviour
	{
		private void LateUpdate()
		{
		}

		public void RunAI()
		{
		}

		private void CheckLists()
		{
		}

		private void AddDinamicList()
		{
		}

		private IEnumerator MakeATurn()
		{
			return null;
		}

		private IEnumerator EasyAI()
		{
			return null;
		}

		private void MediumAI()
		{
		}

		private IEnumerator HardAI()
		{
			return null;
		}

		private void FinishTurn()
		{
		}

		[SerializeField]
		private List<List<PopItButton>> MoreThanThreeButtonsInARow;

		[SerializeField]
		private List<List<PopItButton>> TwoButtonsInARow;

		[SerializeField]
		private List<PopItButton> OneButtonInARow;

		private float ButtonPressDelay;

		[SerializeField]
		private float ButtonPressTime;

		private List<PopItButton> DinamicButtonsList;
	}
}
