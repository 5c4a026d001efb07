using UnityEngine;

public class Obstacle : MonoBehaviour
{
    private float _speed;
    
    // Start is called before the first frame update
    void Start()
    {
        // Sampled once at spawn; later speed increases only affect obstacles spawned afterwards.
        _speed = GameManager.Instance.ObstacleSpeed();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.back * Time.deltaTime * _speed, Space.World);
        if(transform.position.z < -40)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            Debug.Log("Player got hit");
            // Hitting any obstacle ends the run: the hit panel shows and time stops.
            UIManager.Instance.PlayerGotHitUI();
            Destroy(this.gameObject);
        }
    }
}
