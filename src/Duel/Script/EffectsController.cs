/*
 * Plays the duel's sound and particle effects on request: a swoosh for each swing, then a red or
 * blue cut or fail effect. The fruit splash is recoloured from a per-fruit colour table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public class EffectsController : MonoBehaviour
    {
        #region Editor variables
        [Header("VFX")]
        [SerializeField]
        private ParticleSystem _saberRedCutVFX;
        [SerializeField]
        private ParticleSystem _saberBlueCutVFX;
        [SerializeField]
        private ParticleSystem _saberRedFailVFX;
        [SerializeField]
        private ParticleSystem _saberBlueFailVFX;
        [SerializeField]
        private ParticleSystem _fruitSplashVFX;

        [Header("SFX")]
        [SerializeField]
        private AudioSource _saberSwooshSFX;
        [SerializeField]
        private AudioSource _saberCutSFX;
        [SerializeField]
        private AudioSource _saberFailSFX;
        [Header("Fruit Splash")]
        [SerializeField]
        private List<FruitSplashColor> _fruitSplashColors;
        #endregion

        #region Public methods

        public void PlaySaberSwoosh()
        {
            _saberSwooshSFX.Play();
        }
        /// <summary>
        /// saberCut selects the red particle system and also decides whether the splash and the cut
        /// sound play with it.
        /// </summary>
        public void PlaySaberRedEffect(bool saberCut)
        {
            PlaySaberEffect(saberCut ? _saberRedCutVFX : _saberRedFailVFX, saberCut);
        }

        public void PlaySaberBlueEffect(bool saberCut)
        {
            PlaySaberEffect(saberCut ? _saberBlueCutVFX : _saberBlueFailVFX, saberCut);
        }
        /// <summary>
        /// Sets the splash start colour from the first entry whose FruitKey matches. It affects
        /// only particles emitted afterwards, so call it before the cut effect plays.
        /// </summary>
        public void SetFruitSplashColor(FruitType fruitType)
        {
            FruitSplashColor fruitSplashColor = _fruitSplashColors.Find(fruit => fruit.FruitKey == fruitType);
            // main is a struct view onto the particle system, so writing through this local copy
            // still changes the system.
            var main = _fruitSplashVFX.main;
            main.startColor = new ParticleSystem.MinMaxGradient(fruitSplashColor.ColorValue);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// The blade's effect: the cut one with the fruit's splash and the cut sound, or the fail one with its sound
        /// </summary>
        private void PlaySaberEffect(ParticleSystem saberVFX, bool saberCut)
        {
            saberVFX.Play();
            if (saberCut)
            {
                _fruitSplashVFX.Play();
                _saberCutSFX.Play();
            }
            else
                _saberFailSFX.Play();
        }

        #endregion
    }
}
