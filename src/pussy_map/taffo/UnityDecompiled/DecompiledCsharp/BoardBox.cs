using System;
using UnityEngine;
namespace CalveNor.TalviDex.DotsBoxes
{
	public class BoardBox : BoardComponent
	{
		[SerializeField]
		private Transizione _spriteAnimation;
		[ReadOnly]
		[SerializeField]
		private int _numberOfLinesCompleted;
		public Action<BoardBox> OnBoxCompleted;
		public int NumberOfLinesCompleted
		{
			get
			{
				return default(int);
			}
		}
		private void Start()
		{
		}
		private void OnLineCompleted(BoardLine boardLine)
		{
		}
		public void SetIsCompleted(Color boxColor)
		{
		}
	}
}
