/*
 * Launches a spawned refund coin. On Start it adds itself to GamblingAnimation.refundedCoins, then
 * applies a random force scaled by multiplier and a fixed torque of 45 on each axis.
 */
using UnityEngine;

public class RefundCoinLauncher : MonoBehaviour
{
    public Vector3 velocity;
    public Rigidbody rigidbodyComponent;

    public float multiplier;
    
    void Start()
    {
        AddToList();
        RandomizeVelocity();
        rigidbodyComponent.AddForce(velocity * multiplier);
        AddTorque();
    }

    void AddToList()
    {
        GamblingAnimation.instance.refundedCoins.Add(gameObject);
    }

    /// <summary>
    /// Before scaling, x is between -1.2 and 1.2, y is 1 to 1.5 upward and z is 0.5 to 1.5.
    /// </summary>
    void RandomizeVelocity()
    {
        velocity = new Vector3(
            Random.Range(-1.2f, 1.2f),
            Random.Range(1f, 1.5f),
            Random.Range(0.5f, 1.5f)
            );
    }

    void AddTorque()
    {
        Vector3 _torque = new Vector3(45,45,45);
        rigidbodyComponent.AddTorque(_torque);
    }

    void Update()
    {
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.position, transform.position + velocity);
    }
}
