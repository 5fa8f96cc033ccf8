using UnityEngine;

/// <summary>
/// Moves its object along a curve bent by the curved offset; on landing it calls the spawner's
/// onFinished and destroys itself.
/// </summary>
public class CanvasTravelingObject : MonoBehaviour
{
    private CanvasTravelingObjectSpawner spawner;
    private Vector3 start, control, end;
    private float duration, time;

    public void Launch(CanvasTravelingObjectSpawner _spawner, Vector3 _start, Vector3 _end, Vector3 _curvedOffset, float _speed)
    {
        spawner = _spawner;
        start = _start;
        end = _end;
        control = (_start + _end) * 0.5f + _curvedOffset;
        // The speed is a rate along the path: the flight takes 1 / speed seconds, near or far.
        duration = 1.0f / _speed;
        transform.position = _start;
    }

    void Update()
    {
        time += Time.deltaTime;
        float t = Mathf.Clamp01(time / duration);
        transform.position = Vector3.Lerp(Vector3.Lerp(start, control, t), Vector3.Lerp(control, end, t), t);

        if (t >= 1.0f)
        {
            if (spawner.onFinished != null) spawner.onFinished();
            Destroy(gameObject);
        }
    }
}
