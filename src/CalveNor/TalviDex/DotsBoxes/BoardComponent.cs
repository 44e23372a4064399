/*
 * Base for board pieces, holding the row and column set through SetBoardID, a completion flag, and
 * serialized lists of connected lines and boxes. The Add methods append to those lists, and the
 * getters hand out the same list instances.
 */
using System.Collections.Generic;
using UnityEngine;
namespace CalveNor.TalviDex.DotsBoxes
{
	public class BoardComponent : MonoBehaviour
	{
		[SerializeField]
		protected SpriteRenderer _componentSprite;
		[ReadOnly]
		[SerializeField]
		protected int _rowID;
		[SerializeField]
		[ReadOnly]
		protected int _columnID;
		[SerializeField]
		[ReadOnly]
		protected bool _isCompleted;
		[ReadOnly]
		[SerializeField]
		protected List<BoardLine> _lineConnections;
		[ReadOnly]
		[SerializeField]
		protected List<BoardBox> _boxConnections;
		public int RowID
		{
			get
			{
				return _rowID;
			}
		}
		public int ColumnID
		{
			get
			{
				return _columnID;
			}
		}
		public bool IsCompleted
		{
			get
			{
				return _isCompleted;
			}
		}
		public List<BoardLine> LineConnections
		{
			get
			{
				return _lineConnections;
			}
		}
		public List<BoardBox> BoxConnections
		{
			get
			{
				return _boxConnections;
			}
		}
		public void SetBoardID(int rowID, int columnID)
		{
			_rowID = rowID;
			_columnID = columnID;
		}
		/// <summary>
		/// No duplicate check: each call adds an entry, so a box's IsFull target grows by one per
		/// call.
		/// </summary>
		public virtual void AddLineConnection(BoardLine line)
		{
			_lineConnections.Add(line);
		}
		public virtual void AddBoxConnection(BoardBox box)
		{
			_boxConnections.Add(box);
		}
	}
}
