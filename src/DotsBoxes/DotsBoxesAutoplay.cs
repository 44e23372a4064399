/*
 * Queues boxes and lines and completes them one by one over time. The first add raises
 * OnAutoplayStarted and starts a coroutine. That coroutine waits a frame, then completes each
 * queued box and then each queued line, spaced by _delayBetweenPlays, and finally raises
 * OnAutoplayCompleted. Each completion reads _currentLineColor when its delayed call runs, so the
 * color from SetCurrentLineColor must be set by then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.DotsBoxes;
public class DotsBoxesAutoplay : MonoBehaviour {

    #region Variables

    [SerializeField]
    private float _delayBetweenPlays;
    
    private List<BoardLine> _lineQueueForAutoplay = new List<BoardLine>();
    private List<BoardBox> _boxQueueForAutoplay = new List<BoardBox>();
    /// <summary>
    /// Set by the first add, so later adds only extend the queues instead of starting another run.
    /// </summary>
    private bool _autoplayIsExecuting;

    private Color _currentLineColor;
    
    public Action OnAutoplayStarted;
    public Action OnAutoplayCompleted;
    
    #endregion //Variables

    #region Methods

    private void StartAutoplay() {
        // The run starts inside the first Add call, with that item already queued.
        OnAutoplayStarted();
        ExecuteAutoplay();
    }
    
    private void ExecuteAutoplay() {
        StartCoroutine(ExecuteAutoplayRoutine());
    }

    private IEnumerator ExecuteAutoplayRoutine() {
        yield return null; // the queues are filled in the frame the autoplay starts
        foreach (BoardBox box in _boxQueueForAutoplay) {
            // The completion is scheduled through FrameDelay with a count of 1 rather than run
            // inline, and the loop then waits the delay before scheduling the next one.
            StartCoroutine(CalveNor.Common.Utilities.FrameDelay(1, () => {
                box.SetIsCompleted(_currentLineColor);                
            }));
            
            yield return new WaitForSeconds(_delayBetweenPlays);
        }
        
        // Lines start only after every box has been scheduled and its delay has passed.
        foreach (BoardLine line in _lineQueueForAutoplay) {
            StartCoroutine(CalveNor.Common.Utilities.FrameDelay(1, () => {
                line.LineIsCompleted(_currentLineColor);                
            }));
            
            yield return new WaitForSeconds(_delayBetweenPlays);
        }
        
        StopAutoplay();
    }

    private void StopAutoplay() {
        OnAutoplayCompleted();
    }

    public void SetCurrentLineColor(Color lineColor) {
        _currentLineColor = lineColor;
    }

    public void AddLineToAutoplay(BoardLine line) {
        _lineQueueForAutoplay.Add(line);
        
        if (!_autoplayIsExecuting) {
            _autoplayIsExecuting = true;
            StartAutoplay();
        }
    }

    public void AddBoxToAutoplay(BoardBox box) {
        _boxQueueForAutoplay.Add(box);
        
        if (!_autoplayIsExecuting) {
            _autoplayIsExecuting = true;
            StartAutoplay();
        }
    }

    #endregion //Methods
}
