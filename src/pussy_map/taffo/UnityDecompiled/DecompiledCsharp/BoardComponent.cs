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
				return default(int);
			}
		}
		public int ColumnID
		{
			get
			{
				return default(int);
			}
		}
		public bool IsCompleted
		{
			get
			{
				return default(bool);
			}
		}
		public List<BoardLine> LineConnections
		{
			get
			{
				return null;
			}
		}
		public List<BoardBox> BoxConnections
		{
			get
			{
				return null;
			}
		}
		public void SetBoardID(int rowID, int columnID)
		{
		}
		public virtual void AddLineConnection(BoardLine line)
		{
		}
		public virtual void AddBoxConnection(BoardBox box)
		{
		}
	}
}
