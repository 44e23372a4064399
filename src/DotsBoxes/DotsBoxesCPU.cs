/*
 * Chooses and plays one move for the computer opponent. StartTurnCPU runs a coroutine that plays a
 * move using the settings for the current difficulty and then waits that difficulty's delay. Each
 * move first rolls a percentage to finish a box that has three lines. If that fails, a second roll
 * can make it prefer a box with zero or one lines. Otherwise it takes a free line in a randomly
 * ordered open box. SetBoardBoxes supplies the boxes searched, and the move is made by calling
 * LineIsTouched on the chosen line.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CalveNor.TalviDex.DotsBoxes;
public class DotsBoxesCPU : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Percent chance that a turn first looks for an unfinished box that has exactly three lines
    /// completed.
    /// </summary>
    [SerializeField, Header("Found 3-Liner")] [Range(0, 100f)]
    private float _findThreeLinerPercentageOnHard;
    
    [SerializeField]  [Range(0, 100f)]
    private float _findThreeLinerPercentageOnNormal;

    [SerializeField]   [Range(0, 100f)]
    private float _findThreeLinerPercentageOnEasy;

    /// <summary>
    /// Percent chance that a turn looks for a box with zero or one lines completed before it falls
    /// back to a random box.
    /// </summary>
    [SerializeField,Header("Avoid 2-Liner"), Range(0, 100f)]
    private float _avoidTwoLinerPercentageOnHard;
    
    [SerializeField][Range(0, 100f)]
    private float _avoidTwoLinerPercentageOnNormal;
    
    [SerializeField] [Range(0, 100f)]
    private float _avoidTwoLinerPercentageOnEasy;
    
    /// <summary>
    /// Seconds waited after the move has been played, since the coroutine plays first and then
    /// yields.
    /// </summary>
    [SerializeField, Header("Turn Timers")]
    private float _delayToStartTurnOnHard;
    
    [SerializeField]
    private float _delayToStartTurnOnNormal;
    
    [SerializeField]
    private float _delayToStartTurnOnEasy;
    
    private List<BoardBox> _boardBoxes;
    
    private Difficolta _difficulty;

    #endregion //Variables

    #region Methods

    public void SetBoardBoxes(List<BoardBox> boxes) {
        _boardBoxes = boxes;
    }
    
    public void SetDifficulty(Difficolta difficulty) {
        _difficulty = difficulty;
    }
    
    public void StartTurnCPU() {
        StartCoroutine(StartPlayRoutine());
    }

    private IEnumerator StartPlayRoutine() {
        // A difficulty other than these three plays no move.
        if (_difficulty == Difficolta.Difficile) {
            ExecuteTurnSequence(_findThreeLinerPercentageOnHard, _avoidTwoLinerPercentageOnHard);
            yield return new WaitForSeconds(_delayToStartTurnOnHard);
        }
        else if (_difficulty == Difficolta.Medio) {
            ExecuteTurnSequence(_findThreeLinerPercentageOnNormal, _avoidTwoLinerPercentageOnNormal);
            yield return new WaitForSeconds(_delayToStartTurnOnNormal);
        }
        else if (_difficulty == Difficolta.Facile) {
            ExecuteTurnSequence(_findThreeLinerPercentageOnEasy, _avoidTwoLinerPercentageOnEasy);
            yield return new WaitForSeconds(_delayToStartTurnOnEasy);
        }
    }

    private void ExecuteTurnSequence(float findThreeLinerPercentage, float avoidTwoLinerPercentage) {
        
        // The percentage is truncated to an int before the roll, so 37.9 is passed as 37.
        bool shouldFindThreeLiner = CalveNor.Common.Utilities.RandomPercentageIsHit((int)findThreeLinerPercentage);
        
        if (shouldFindThreeLiner) {
            // If no three-line box is open, the turn falls through to the second roll rather than
            // ending.
            bool foundThreeLiner = FindBoxWithNumberOfLinesCompleted(3);
            if (foundThreeLiner) {
                return;
            }
        }
        
        bool shouldAvoidTwoLiner = CalveNor.Common.Utilities.RandomPercentageIsHit((int)avoidTwoLinerPercentage);
        
        if (shouldAvoidTwoLiner) {
            // The || short-circuits, so one-line boxes are searched only when no open zero-line
            // box exists.
            bool foundSafeBox = FindBoxWithNumberOfLinesCompleted(0) || FindBoxWithNumberOfLinesCompleted(1);
            
            if (foundSafeBox) {
                return;
            }
            
            FindValidRandomBox();
            
        }
        else  {
            FindValidRandomBox();
        }
    }

    private bool FindBoxWithNumberOfLinesCompleted(int numberOfLines)
    {
        // Searches in list order, so the same first matching box is picked every time, while
        // completed boxes are skipped.
        BoardBox validBox = _boardBoxes.FirstOrDefault((box) => box.NumberOfLinesCompleted == numberOfLines && !box.IsCompleted);
        
        if (validBox != null) 
        { 
            SelectBoxToPlay(validBox);
            return true;
        }

        return false;
    }
    
    private void FindValidRandomBox() {
        // A null or empty list plays no move.
        if (_boardBoxes is not {Count: > 0}) {
            return;
        }
        
        // Takes the first box, in the randomized order, that is neither completed nor full. If
        // every box is, the turn ends without a move.
        foreach (BoardBox box in CalveNor.Common.Utilities.GetRandomReadOnlyCollection(_boardBoxes)) {
            if (box.IsCompleted || box.IsFull) {
                continue;
            }
            
            SelectBoxToPlay(box);
            return;
        }
        
    }
    
    private void SelectBoxToPlay(BoardBox box) {
        // Boxes found by line count are not checked for fullness, so a full one is redirected here
        // to a random open box.
        if (box.IsFull || box.IsCompleted) {
            FindValidRandomBox();
            return;
        }
        
        // Takes the first uncompleted line in LineConnections order.
        BoardLine validLine = box.LineConnections.FirstOrDefault(line => !line.IsCompleted);
        
        if (validLine != null) {
            validLine.LineIsTouched();
        }
        else {
            // A box with every connected line completed gives no move, so the turn falls back to a
            // random open box.
            FindValidRandomBox();
        }
    }

    #endregion //Methods
}
