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
        }
        public void PlaySaberRedEffect(bool saberCut)
        {
        }

        public void PlaySaberBlueEffect(bool saberCut)
        {
        }
        public void SetFruitSplashColor(FruitType fruitType)
        {
            FruitSplashColor fruitSplashColor = _fruitSplashColors.Find(fruit => fruit.fruitType == fruitType);
            var main = _fruitSplashVFX.main;
            main.startColor = new ParticleSystem.MinMaxGradient(fruitSplashColor.colorMin, fruitSplashColor.colorMax);
        }
        #endregion
    }
}
