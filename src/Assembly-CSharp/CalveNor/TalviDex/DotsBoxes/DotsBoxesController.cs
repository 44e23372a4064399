/*
 * Runs a two-player dots-and-boxes match. Start reads the board from the container hierarchy,
 * links every box to its lines and hooks their callbacks. A touched line is drawn in the current
 * player's color and schedules a delayed turn change, which any box it completes cancels while
 * scoring for that player. When one score reaches the target, the open lines and boxes go to
 * autoplay. The winner is announced when autoplay finishes, or at once if the board is full.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
		/// <summary>
		/// The match is decided once either count reaches this value; e.g. with 16 boxes and a
		/// target of 9, red reaching 9 ends it with 7 boxes still open.
		/// </summary>
		[SerializeField]
		private int _numberOfBoxesToEndgame;
		private List<BoardLine> _lines;
		private List<BoardBox> _boxes;
		private BoardLine _currentLineTouched;
		private Color _currentLineColor;
		private Color _currentBoxColor;
		private Color _currentBackgroundColor;
		private Giocatore _currentPlayerTurn;
		/// <summary>
		/// Set when a line is drawn and cleared by a box completed before the delay ends, so that
		/// player moves again.
		/// </summary>
		private bool _confirmTurnChange;
		private int _numberOfBoxesByRedPlayer;
		private int _numberOfBoxesByBluePlayer;

		public override void Start()
		{
			// Le righe e le colonne dei contenitori danno gli ID; ogni casella si collega alle sue quattro linee
			List<BoardLine> rowLines = new List<BoardLine>(), columnLines = new List<BoardLine>();
			_boxes = new List<BoardBox>();
			foreach (Transform row in _linesRowContainer)
				foreach (Transform cell in row)
					rowLines.Add(cell.GetComponent<BoardLine>());
			foreach (Transform row in _linesColumnContainer)
				foreach (Transform cell in row)
					columnLines.Add(cell.GetComponent<BoardLine>());
			foreach (Transform row in _boxesContainer)
				foreach (Transform cell in row)
					_boxes.Add(cell.GetComponent<BoardBox>());
			foreach (BoardComponent component in rowLines.Concat<BoardComponent>(columnLines).Concat(_boxes))
				component.SetBoardID(component.transform.parent.GetSiblingIndex(), component.transform.GetSiblingIndex());
			_lines = rowLines.Concat(columnLines).ToList();
			foreach (BoardBox box in _boxes)
			{
				// A box at (r,c) takes the row lines of column c at rows r and r+1 and the column
				// lines of row r at columns c and c+1; e.g. box (1,2) gets row lines (1,2),(2,2)
				// and column lines (1,2),(1,3).
				foreach (BoardLine line in _lines.Where(l => rowLines.Contains(l)
					? l.ColumnID == box.ColumnID && (l.RowID == box.RowID || l.RowID == box.RowID + 1)
					: l.RowID == box.RowID && (l.ColumnID == box.ColumnID || l.ColumnID == box.ColumnID + 1)))
				{
					box.AddLineConnection(line);
					line.AddBoxConnection(box);
				}
				box.OnBoxCompleted = OnBoxCompletedThisTurn;
			}
			foreach (BoardLine line in _lines)
				line.OnLineTouched = OnLineTouchedThisTurn;
			_gameAutoplay.OnAutoplayStarted = () => _gameInput.SetInputActive(false);
			_gameAutoplay.OnAutoplayCompleted = OnAutoPlayCompleted;

			base.Start();
		}

		public override void Inizializza()
		{
			base.Inizializza();
			_numberOfBoxesByRedPlayer = 0;
			_numberOfBoxesByBluePlayer = 0;
			// Red always moves first, and the CPU receives the box list again on each
			// initialization.
			_currentPlayerTurn = Giocatore.Rosso;
			_currentLineColor = _redLineColor;
			_currentBoxColor = _redBoxColor;
			_gameCPU.SetBoardBoxes(_boxes);
			_gameCPU.SetDifficulty(impostazioneDifficolta);
			_gameInput.SetInputActive(true, _turnEnableInputDelay);
		}

		private void IncreaseScore()
		{
			if (_currentPlayerTurn == Giocatore.Rosso)
				_numberOfBoxesByRedPlayer++;
			else
				_numberOfBoxesByBluePlayer++;
			UpdateScoreUI();
		}

		private void UpdateScoreUI()
		{
			punteggioRosso = _numberOfBoxesByRedPlayer;
			punteggioBlu = _numberOfBoxesByBluePlayer;
			// Only the current player's score is reported, which is the one just incremented.
			controller.Punto(_currentPlayerTurn, GetPunteggioGiocatore(_currentPlayerTurn));
		}

		private void StartTurnChange()
		{
			_confirmTurnChange = true;
			StartCoroutine(StartTurnChangeRoutine());
		}

		private IEnumerator StartTurnChangeRoutine()
		{
			yield return new WaitForSeconds(_turnChangeDelay);
			// Chi chiude una casella rigioca
			if (_confirmTurnChange)
				ExecuteTurnChange();
			// Runs whether or not the turn changed, so a blue CPU that closed a box plays again;
			// otherwise the player to move gets input back after the delay.
			if (CPU && _currentPlayerTurn == Giocatore.Blu)
				_gameCPU.StartTurnCPU();
			else
				_gameInput.SetInputActive(true, _turnEnableInputDelay);
		}

		private void ExecuteTurnChange()
		{
			// Recolors every drawn line to the static color before switching, so only lines drawn
			// in the current turn keep a player color.
			ChangeLinesToStatic();
			_currentPlayerTurn = _currentPlayerTurn == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
			_currentLineColor = _currentPlayerTurn == Giocatore.Rosso ? _redLineColor : _blueLineColor;
			_currentBoxColor = _currentPlayerTurn == Giocatore.Rosso ? _redBoxColor : _blueBoxColor;
		}

		private void CancelTurnChange()
		{
			_confirmTurnChange = false;
		}

		private void CheckForEndgame()
		{
			// Chi arriva alle caselle per vincere ha vinto: il resto del tavolo si gioca da solo; a tavolo pieno si contano
			bool allBoxesTaken = _numberOfBoxesByRedPlayer + _numberOfBoxesByBluePlayer == _boxes.Count;
			// Stops here if the game is already decided, or if boxes remain free and neither score
			// has reached the target.
			if (vinto || (!allBoxesTaken && Mathf.Max(_numberOfBoxesByRedPlayer, _numberOfBoxesByBluePlayer) < _numberOfBoxesToEndgame))
				return;
			vinto = true;
			// Drops any pending turn change routine so no further turn starts.
			StopAllCoroutines();
			_gameInput.SetInputActive(false);
			// A full board leaves nothing for autoplay, so the result is announced at once.
			if (allBoxesTaken)
			{
				OnAutoPlayCompleted();
				return;
			}
			// Autoplay draws the remaining lines and boxes in the color of the player who reached
			// the target.
			_gameAutoplay.SetCurrentLineColor(_currentLineColor);
			foreach (BoardBox box in _boxes.Where(b => !b.IsCompleted))
				_gameAutoplay.AddBoxToAutoplay(box);
			foreach (BoardLine line in _lines.Where(l => !l.IsCompleted))
				_gameAutoplay.AddLineToAutoplay(line);
		}

		private void ChangeLinesToStatic()
		{
			foreach (BoardLine line in _lines.Where(l => l.IsCompleted))
				line.LineIsStatic(_lineStaticColor);
		}

		private void OnBoxCompletedThisTurn(BoardBox boxCompleted)
		{
			// Clears the turn change just scheduled by the line that closed this box.
			CancelTurnChange();
			boxCompleted.SetIsCompleted(_currentBoxColor);
			_gameAudio.PlayBoxSFX(_currentPlayerTurn);
			IncreaseScore();
			CheckForEndgame();
		}

		private void OnLineTouchedThisTurn(BoardLine lineTouched)
		{
			_gameInput.SetInputActive(false);
			_currentLineTouched = lineTouched;
			_gameAudio.PlayLineSFX(_currentPlayerTurn);
			// Scheduled before the line is marked, so a box completion raised while marking it can
			// still cancel the change.
			StartTurnChange();
			_currentLineTouched.LineIsCompleted(_currentLineColor);
		}

		private void OnAutoPlayCompleted()
		{
			Giocatore? winner = null;
			// Equal counts leave winner null, a draw; e.g. 8 to 8 on 16 boxes.
			if (_numberOfBoxesByRedPlayer != _numberOfBoxesByBluePlayer)
				winner = _numberOfBoxesByRedPlayer > _numberOfBoxesByBluePlayer ? Giocatore.Rosso : Giocatore.Blu;
			Vittoria(winner, _victoryScreenDelay);
		}
	}
}
