using UnityEngine;

public static class VAlgorithms {
    /// <summary>
    /// Velocity of a point on a body at _center moving at _velocity and spinning at
    /// _angularVelocity, plus _outwardSpeed along the direction from the centre to the point.
    /// </summary>
    public static Vector3 GetPointCentrifugalVelocity(Vector3 _center, Vector3 _velocity, Vector3 _angularVelocity, Vector3 _point, float _outwardSpeed) {
        Vector3 _offset = _point - _center;
        return _velocity + Vector3.Cross(_angularVelocity, _offset) + _offset.normalized * _outwardSpeed;
    }
}
