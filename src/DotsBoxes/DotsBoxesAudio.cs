/*
 * Plays the line or box completion sound, setting the pitch on the AudioSource to the value for
 * the player's color before each play.
 */
using UnityEngine;

namespace CalveNor.TalviDex.DotsBoxes;
public class DotsBoxesAudio : MonoBehaviour {
    
    #region Variables
    
    [SerializeField, Header("Lines")] 
    private AudioSource _lineCompletedSFX;
    [SerializeField]
    private AudioSource _boxCompletedSFX;

    /// <summary>
    /// The pitch values are limited to -3 to 3 in the inspector.
    /// </summary>
    [SerializeField, Header("RedLine"), Range(-3f, 3f)]
    private float _redLineSoundPitch;
    [SerializeField, Range(-3f, 3f)]
    private float _redBoxSoundPitch;

    [SerializeField, Range(-3f, 3f), Header("BlueLine")]
    private float _blueLineSoundPitch;
    [SerializeField, Range(-3f, 3f)]
    private float _blueBoxSoundPitch;
    #endregion //Variables
    #region Methods
    
    public void PlayLineSFX(Giocatore player) {
        // The pitch is written onto the shared source itself, so it stays until the next call
        // changes it.
        AudioSource audioSource = _lineCompletedSFX;

        // Any player other than Blu gets the red pitch.
        if (player == Giocatore.Blu) {
            audioSource.pitch = _blueLineSoundPitch;
        }
        else {
            audioSource.pitch = _redLineSoundPitch;
        }
        
        audioSource.Play();
    }
    
    public void PlayBoxSFX(Giocatore player) {
        AudioSource audioSource = _boxCompletedSFX;
        
        // The box sound uses the same Blu-or-otherwise choice as the line sound, but on its own
        // source with its own pitch fields.
        if (player == Giocatore.Blu) {
            audioSource.pitch = _blueBoxSoundPitch;
        }
        else {
            audioSource.pitch = _redBoxSoundPitch;
        }
        
        audioSource.Play();
    }

    #endregion //Methods
}
