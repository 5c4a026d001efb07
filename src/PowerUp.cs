using UnityEngine;

public class PowerUp : MonoBehaviour
{
    private float _speed;
    // Start is called before the first frame update
    void Start()
    {
        // Same one-time speed sample as coins and obstacles, so pickups keep pace with the
        // obstacles spawned beside them.
        _speed = GameManager.Instance.ObstacleSpeed();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.back * Time.deltaTime * _speed, Space.World);
        transform.Rotate(new Vector3(0, 90, 0) * Time.deltaTime, Space.World);
        if (transform.position.z < -40)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Doubles the score rate for ten seconds; collecting again while active stacks the
            // doubling.
            UIManager.Instance.PowerUpGotCollected();
            Destroy(this.gameObject);
        }
    }
}
