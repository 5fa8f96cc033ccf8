/*
 * Emits bursts from two shared particle systems at given world points: each call first moves the
 * system to the point, then emits a fixed count, 20 for collecting and 30 for explosions by
 * default.
 */
using UnityEngine;

public class Particles : MonoBehaviour
{
    public static Particles instance;

    public ParticleSystem collectingItemParticles;
    public int collectingItemCount = 20;
    public ParticleSystem explosionParticles;
    public int explosionCount = 30;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void EmitCollectingItemParticles(Vector3 _position)
    {
        Emit(collectingItemParticles, _position, collectingItemCount);
    }

    public void EmitExplosionParticles(Vector3 _position)
    {
        Emit(explosionParticles, _position, explosionCount);
    }

    void Emit(ParticleSystem _particles, Vector3 _position, int _count)
    {
        _particles.transform.position = _position;
        _particles.Emit(_count);
    }
}
