/*
 * Tracks completion of one box on the board: Start subscribes to every connected line, each
 * completed line adds one to the count, and OnBoxCompleted fires while the count matches the
 * connections and SetIsCompleted has not run.
 */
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
				return _numberOfLinesCompleted;
			}
		}
		/// <summary>
		/// Full only at exact equality, so with four lines a fifth completion event moves the count
		/// to five and IsFull becomes false.
		/// </summary>
		public bool IsFull => _numberOfLinesCompleted == _lineConnections.Count;
		private void Start()
		{
			foreach (BoardLine line in _lineConnections)
			{
				line.OnLineCompleted += OnLineCompleted;
			}
		}
		private void OnLineCompleted(BoardLine boardLine)
		{
			_numberOfLinesCompleted++;
			if (IsFull && !_isCompleted)
			{
				OnBoxCompleted?.Invoke(this);
			}
		}
		public void SetIsCompleted(Color boxColor)
		{
			_isCompleted = true;
			LorrariaTween.Colore(_spriteAnimation.gameObject, boxColor, 0f);
			_spriteAnimation.Appari();
		}
	}
}
