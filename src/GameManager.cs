/*
 * Owns the shared obstacle speed that spawners and moving objects read through the static
 * Instance. Update raises it by 0.1 in steps while it is below 30. Each step waits as many seconds
 * as the current speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("Game manager is null");
            }
            return _instance;
        }
    }
    public float _obstacleSpeed = 20f;
    private bool _canIncreaseObstacleSpeed;
    private bool _isDelayCalled;

    private void Update()
    {
        // The first pass only starts the wait, since _canIncreaseObstacleSpeed starts false. Each
        // later pass adds 0.1 and starts the next wait. At speed 20 one step therefore takes about
        // 20 s of scaled time.
        if(_obstacleSpeed < 30 && !_isDelayCalled)
        {
            StartCoroutine(ObstacleSpeedDelay(_obstacleSpeed));
            if (_canIncreaseObstacleSpeed)
            {
                _obstacleSpeed += .1f;
                _canIncreaseObstacleSpeed = false;
            }
            _isDelayCalled = true;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void PlayerGotHit()
    {
        UIManager.Instance.PlayerGotHitUI();
    }

    IEnumerator ObstacleSpeedDelay(float delayTime)
    {
        // WaitForSeconds uses scaled time, so speed-up stops while Time.timeScale is 0 during
        // pause or after a hit.
        yield return new WaitForSeconds(delayTime);
        _canIncreaseObstacleSpeed = true;
        _isDelayCalled = false;
    }

    public float ObstacleSpeed()
    {
        return _obstacleSpeed;
    }
}
