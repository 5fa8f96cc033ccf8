using UnityEngine;

public delegate void ICanvasTravelingObjectDelegate();

/// <summary>
/// Sends copies of coinPrefab from startPoint to endPoint; onFinished runs once as each one lands.
/// </summary>
public class CanvasTravelingObjectSpawner : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public GameObject coinPrefab;
    public ICanvasTravelingObjectDelegate onFinished;

    // Speed of the copies made by SpawnObjectsCircular, as a rate along the path: each flight
    // takes 1 / circularSpeed seconds.
    public float circularSpeed = 3.0f;

    public void SpawnObjectsCircular(int _count, float _radius)
    {
        for (int i = 0; i < _count; i++)
        {
            float angle = i * 2.0f * Mathf.PI / _count;
            Vector3 offset = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0.0f) * _radius;
            SpawnTravelingObject(circularSpeed, offset, Vector3.zero, Vector3.zero);
        }
    }

    public void SpawnTravelingObject(float _speed, Vector3 _startOffset, Vector3 _endOffset, Vector3 _curvedOffset)
    {
        GameObject copy = Instantiate(coinPrefab, transform);
        CanvasTravelingObject mover = copy.AddComponent<CanvasTravelingObject>();
        mover.Launch(this, startPoint.position + _startOffset, endPoint.position + _endOffset, _curvedOffset, _speed);
    }
}
