/*
 * Represents one line of the board. A touch on its trigger, or a direct call to LineIsTouched,
 * switches off its input and reports it through OnLineTouched. Completion recolors and animates
 * the sprite, then reports through OnLineCompleted.
 */
using System;
using UnityEngine;

namespace CalveNor.TalviDex.DotsBoxes;
public class BoardLine : BoardComponent {

    #region Variables

    [SerializeField]
    private BoardLineTrigger _lineTrigger;
    [SerializeField]
    private Transizione _spriteAnimation;
    
    public Action<BoardLine> OnLineTouched;
    public Action<BoardLine> OnLineCompleted;
    
    /// <summary>
    /// Cleared on the first touch, so later touch-begin events from the trigger are ignored.
    /// </summary>
    private bool _inputIsActive;
    
    #endregion //Variables

    #region Unitys Builtin Methids

    private void Start() {
        // Until Start hooks this handler, touches on the trigger reach nothing.
        _lineTrigger.OnTouchTrigger = OnTouchTrigger;
        _inputIsActive = true;
    }

    #endregion //Unitys Builtin Methods

    #region Methods

    public void LineIsTouched() {
        _inputIsActive = false;
        // Unhooking stops future trigger callbacks, while the flag covers any touch already under
        // way.
        _lineTrigger.OnTouchTrigger = null;
        OnLineTouched(this);
    }

    public void LineIsCompleted(Color lineColor) {
        LorrariaTween.Colore(_spriteAnimation.gameObject, lineColor, 0f);
        _spriteAnimation.Appari();
        _isCompleted = true;
        OnLineCompleted?.Invoke(this);
    }
    
    /// <summary>
    /// Only recolors the sprite: it plays no animation, sets no completion and raises no event.
    /// </summary>
    public void LineIsStatic(Color lineColor) {
        LorrariaTween.Colore(_spriteAnimation.gameObject, lineColor, 0f);
    }

    #endregion //Methods

    #region Events Handlers

    private void OnTouchTrigger() {
        if (!_inputIsActive) {
            return;
        }
        
        LineIsTouched();
    }

    #endregion

}
