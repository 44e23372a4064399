using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.Duell
{
    /// <summary>
    /// The items between the two sabers: in a turn they follow one another (spawn rate: items a second), each a random one
    /// of the first kinds of the list (fruits, red; ice bombs, blue; uncuttable ones), dropping from the spawn point to
    /// the cut point where the blades meet; the turn ends when its item is destroyed. At each point the maximum speed and
    /// spawn rate grow towards their limits and one more kind of item joins.
    /// </summary>
    public class ItemsController : MonoBehaviour
    {
        #region Editor variables

        [Header("Items")]
        [SerializeField]
        private List<GameObject> _items;
        [SerializeField]
        private Transform _spawnPoint;
        [SerializeField]
        private Transform _cutPoint;
        [SerializeField, Tooltip("Seconds a destroyed item stays, for its cut animation")]
        private float _destroyDelay;

        [Header("Speed")]
        [SerializeField]
        private float _minSpeed;
        [SerializeField]
        private float _maxSpeed;
        [SerializeField]
        private float _maxSpeedLimit;
        [SerializeField]
        private float _speedIncrease;

        [Header("Spawn rate")]
        [SerializeField]
        private float _minSpawnRate;
        [SerializeField]
        private float _maxSpawnRate;
        [SerializeField]
        private float _maxSpawnRateLimit;
        [SerializeField]
        private float _spawnRateIncrease;

        [Header("Items to spawn")]
        [SerializeField, Tooltip("How many kinds of the list, from the first, are in play")]
        private int _maxItemToSpawn;

        #endregion

        #region Public variables

        public Action OnCreatedNewItemEvent;

        #endregion

        #region Private variables

        private GameObject _currentItem;
        private float _currentSpeed;

        #endregion

        #region Unity methods

        private void Update()
        {
            if (_currentItem)
                _currentItem.transform.position = Vector3.MoveTowards(_currentItem.transform.position, _cutPoint.position, _currentSpeed * Time.deltaTime);
        }

        #endregion

        #region Public methods

        public void SpawnItem()
        {
            DestroyCurrentItem();
            StartCoroutine(SpawnItems());
        }

        public void DestroyCurrentItem()
        {
            StopAllCoroutines();
            if (_currentItem)
                Destroy(_currentItem, _destroyDelay);
            _currentItem = null;
        }

        /// <summary>
        /// The current item if it can be cut (a fruit or an ice bomb), else null
        /// </summary>
        public FruitController GetCurrentItem()
        {
            return _currentItem ? _currentItem.GetComponent<FruitController>() : null;
        }

        /// <summary>
        /// What the blade meets: true if it cuts the current item; an uncuttable one is hit and the blade bounces off
        /// </summary>
        public bool CheckCurrentItemCollision()
        {
            if (_currentItem && _currentItem.TryGetComponent(out IUncuttableItem uncuttableItem))
            {
                uncuttableItem.HitByBlade();
                return false;
            }
            return GetCurrentItem();
        }

        public void IncreaseMaxSpeedIfNeeded()
        {
            _maxSpeed = Mathf.MoveTowards(_maxSpeed, _maxSpeedLimit, _speedIncrease);
        }

        public void IncreaseMaxSpawnRateIfNeeded()
        {
            _maxSpawnRate = Mathf.MoveTowards(_maxSpawnRate, _maxSpawnRateLimit, _spawnRateIncrease);
        }

        public void IncreaseMaxItemToSpawnIfNeeded()
        {
            _maxItemToSpawn = Mathf.Min(_maxItemToSpawn + 1, _items.Count);
        }

        #endregion

        #region Private methods

        private IEnumerator SpawnItems()
        {
            while (true)
            {
                yield return new WaitForSeconds(1f / Random.Range(_minSpawnRate, _maxSpawnRate));
                if (_currentItem)
                    Destroy(_currentItem);
                _currentItem = Instantiate(_items[Random.Range(0, _maxItemToSpawn)], _spawnPoint.position, Quaternion.identity, transform);
                _currentSpeed = Random.Range(_minSpeed, _maxSpeed);
                OnCreatedNewItemEvent?.Invoke();
            }
        }

        #endregion
    }
}
