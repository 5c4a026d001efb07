/*
 * Collectible that moves toward the player at the obstacle speed read when it spawns, spins, and
 * reports its pickup to UIManager and Player before destroying itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private float _speed;

    // Start is called before the first frame update
    void Start()
    {
        // Read once, so a coin keeps its spawn-time speed even as GameManager speeds up later.
        _speed = GameManager.Instance.ObstacleSpeed();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.back * Time.deltaTime * _speed, Space.World);
        // Spins 90 degrees per second about world y.
        transform.Rotate(new Vector3(0, 90, 0) * Time.deltaTime, Space.World);
        if(transform.position.z < -40)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            UIManager.Instance.CoinGotCollected();
            other.GetComponent<Player>().PlayerCollectedCoin();
            Destroy(this.gameObject);
        }
    }
}
