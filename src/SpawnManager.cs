/*
 * Drives the obstacle pattern. Each cycle picks a random spawn marker and, by its height, places
 * an obstacle, starts a coin line through CoinSpawnManager, or skips. It then waits a random delay
 * whose upper bound falls as the obstacle speed rises. Obstacle and coin objects then move and
 * destroy themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _obstaclePrefab;
    [SerializeField]
    private GameObject[] _spawnLocations;
    private bool _canSpawn;
    private Vector3 _spawnPoint;
    private Vector3 _tempSpawnPoint;
    [SerializeField]
    private CoinSpawnManager _coinSpawnManager;

       
    void Start()
    {
        _canSpawn = true;
    }

    void Update()
    {
        if (_canSpawn)
        {
            _spawnPoint = _spawnLocations[Random.Range(0, _spawnLocations.Length)].transform.position;

            // Only markers with y exactly 1 take the ground branch (indices 2–7). Others take
            // indices 0–1.
            if (_spawnPoint.y == 1)
            {
                // The int range excludes 8, giving 2–7 with equal chance.
                int obstacleIndex = Random.Range(2, 8);
                // Skips this cycle when the chosen marker is the one a coin line is still being
                // laid on, so no obstacle lands on the coins.
                if(_tempSpawnPoint == _spawnPoint && _coinSpawnManager._isGroupCoinSpawning)
                {
                    Debug.Log("Five Coins Spawn Temp");
                }
                else if (obstacleIndex == 2)
                {
                    // Index 2 keeps the prefab's own x and takes only y and z from the marker;
                    // index 0 does the same.
                    Vector3 spawnLoc = new Vector3(_obstaclePrefab[obstacleIndex].transform.position.x, _spawnPoint.y, _spawnPoint.z);
                    Instantiate(_obstaclePrefab[obstacleIndex], spawnLoc, Quaternion.identity);
                }
                
                else if (obstacleIndex == 7)
                {
                    _tempSpawnPoint = _spawnPoint;
                    // Index 7 is never used as a prefab; it starts a five-coin line at this marker
                    // and remembers the marker for the check above.
                    _coinSpawnManager.FiveCoinSpawning(_tempSpawnPoint, 5);
                }
                else 
                {
                    if(obstacleIndex == 5 || obstacleIndex == 6)
                    {
                        // Prefabs 5 and 6 spawn one unit higher than the marker.
                        _spawnPoint.y += 1;
                    }
                    Instantiate(_obstaclePrefab[obstacleIndex], _spawnPoint, Quaternion.identity);
                }
            }
            else 
            {
                int obstacleIndex = Random.Range(0, 2);
                if (obstacleIndex == 0)
                {
                    Vector3 spawnLoc = new Vector3(_obstaclePrefab[obstacleIndex].transform.position.x, _spawnPoint.y, _spawnPoint.z);
                    Instantiate(_obstaclePrefab[obstacleIndex], spawnLoc, Quaternion.identity);
                }
                else
                {
                    Instantiate(_obstaclePrefab[obstacleIndex], _spawnPoint, Quaternion.identity);
                }
                
            }
            _canSpawn = false;
            StartCoroutine(ObstacleSpawnDelay());
        }
    }

     IEnumerator ObstacleSpawnDelay ()
     {
       // At speed 20 the wait is a random 0.5–1.5 s, and at 30 it is 0.5–1.0 s.
       yield return new WaitForSeconds(Random.Range(.5f, 30 / GameManager.Instance.ObstacleSpeed()));
       _canSpawn = true;
     }   
}
