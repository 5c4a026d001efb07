/*
 * Lays a line of coins at one point, one coin per wait, after SpawnManager calls FiveCoinSpawning.
 * Update drops a coin whenever the wait flag allows and counts down. SpawnManager reads
 * _isGroupCoinSpawning to keep obstacles off that point until the line is finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinSpawnManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _coinPrefab;
    public bool _isGroupCoinSpawning;
    bool _canSpawnCoin;
    private int _numberOfCoin;
    private Vector3 _coinSpawnPoint;

    // Update is called once per frame
    public void Update()
    {
        if(_canSpawnCoin && _numberOfCoin > 0)
        {
            Instantiate(_coinPrefab, _coinSpawnPoint, Quaternion.identity);
            _canSpawnCoin = false;
            _numberOfCoin--;

            // No wait is started after the last coin, so _canSpawnCoin stays false until the next
            // FiveCoinSpawning call.
            if (_numberOfCoin != 0)
            {
                StartCoroutine(CoinSpawnDelay());
            }
        }
        if (_numberOfCoin == 0)
        {
            _isGroupCoinSpawning = false;
        }
    }

    public void FiveCoinSpawning(Vector3 coinSpawnPoint, int numberOfCoin)
    {
        // A new line replaces one still being laid; its pending wait would double the coin rate.
        StopAllCoroutines();
        _isGroupCoinSpawning = true;
        _numberOfCoin = numberOfCoin;
        _coinSpawnPoint = coinSpawnPoint;
        // Coins float 1.5 units above the spawn marker.
        _coinSpawnPoint.y += 1.5f;
        _canSpawnCoin = true;
    }

    IEnumerator CoinSpawnDelay()
    {
        // Spacing shrinks with speed: at 20 it is 7 / 20 = 0.35 s between coins.
        yield return new WaitForSeconds(7 / GameManager.Instance.ObstacleSpeed());
        _canSpawnCoin = true;
    }
}
