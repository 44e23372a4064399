using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.DotsBoxes
{
	public class DotsBoxesController : ControllerLivello
	{
		[Header("Scene References")]
		[SerializeField]
		private DotsBoxesAudio _gameAudio;
		[SerializeField]
		private DotsBoxesInput _gameInput;
		[SerializeField]
		private DotsBoxesAutoplay _gameAutoplay;
		[SerializeField]
		private DotsBoxesCPU _gameCPU;
		[SerializeField]
		[Header("Board References")]
		private Transform _linesRowContainer;
		[SerializeField]
		private Transform _linesColumnContainer;
		[SerializeField]
		private Transform _boxesContainer;
		[SerializeField]
		private Camera _boardCamera;
		[SerializeField]
		[Header("Board Colors")]
		private Color _lineStaticColor;
		[SerializeField]
		private Color _redLineColor;
		[SerializeField]
		private Color _redBoxColor;
		[SerializeField]
		private Color _blueLineColor;
		[SerializeField]
		private Color _blueBoxColor;
		[SerializeField]
		[Header("Gameplay Variables")]
		private float _turnChangeDelay;
		[SerializeField]
		private float _turnEnableInputDelay;
		[SerializeField]
		private float _victoryScreenDelay;
		[SerializeField]
		private int _numberOfBoxesToEndgame;
		private List<BoardLine> _lines;
		private List<BoardBox> _boxes;
		private BoardLine _currentLineTouched;
		private Color _currentLineColor;
		private Color _currentBoxColor;
		private Color _currentBackgroundColor;
		private Giocatore _currentPlayerTurn;
		private bool _confirmTurnChange;
		private int _numberOfBoxesByRedPlayer;
		private int _numberOfBoxesByBluePlayer;

		public override void Start()
		{
		}

		public override void Inizializza()
		{
		}

		private void IncreaseScore()
		{
		}

		private void UpdateScoreUI()
		{
		}

		private void StartTurnChange()
		{
		}

		private IEnumerator StartTurnChangeRoutine()
		{
			return null;
		}

		private void ExecuteTurnChange()
		{
		}

		private void CancelTurnChange()
		{
		}

		private void CheckForEndgame()
		{
		}

		private void ChangeLinesToStatic()
		{
		}

		private void OnBoxCompletedThisTurn(BoardBox boxCompleted)
		{
		}

		private void OnLineTouchedThisTurn(BoardLine lineTouched)
		{
		}

		private void OnAutoPlayCompleted()
		{
		}
	}
}
