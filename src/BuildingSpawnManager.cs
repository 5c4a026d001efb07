/*
 * Spawns roadside buildings on two sides in repeating cycles. Each side independently gets a
 * random prefab or nothing. The next cycle waits a delay that shrinks as GameManager's obstacle
 * speed rises.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingSpawnManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _buildingPrefab;
    [SerializeField]
    private GameObject[] _buildingSpawnLoc;
    private bool _canSpawnBuilding = true;

    // Update is called once per frame
    void Update()
    {
        if (_canSpawnBuilding)
        {
            // Random.Range with ints excludes the top value, giving 0–4; indices 0–3 pick a prefab
            // and 4 leaves that side empty, so each side stays bare one cycle in five.
            int buildingIndex = Random.Range(0, 5);
            int oppositeBuildingIndex = Random.Range(0, 5);
            if (buildingIndex <= 3)
            {
                Instantiate(_buildingPrefab[buildingIndex], _buildingSpawnLoc[0].transform.position, Quaternion.identity);
            }
            if (oppositeBuildingIndex <= 3)
            {
                // The second side's building is turned 180 degrees about y relative to this
                // spawner's rotation.
                Instantiate(_buildingPrefab[oppositeBuildingIndex], _buildingSpawnLoc[1].transform.position, transform.rotation * Quaternion.Euler(0, 180, 0));
            }
                StartCoroutine(BuildingSpawnDelay());
                _canSpawnBuilding = false;
            
        }
    }

    IEnumerator BuildingSpawnDelay()
    {
        // Float division because ObstacleSpeed returns float: at speed 20 the wait is 25 / 20 =
        // 1.25 s, and at 30 it is about 0.83 s.
        yield return new WaitForSeconds(25 / GameManager.Instance.ObstacleSpeed());
        _canSpawnBuilding = true;
    }

}
