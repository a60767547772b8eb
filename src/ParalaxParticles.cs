/*
 * Shifts every live particle of the attached particle system each frame along the direction set
 * through SetVelocity, at ParalaxSpeedDifference units per second, adding to the system's own
 * motion.
 */
using UnityEngine;

public class ParalaxParticles : MonoBehaviour
{
    private ParticleSystem particlesSystem;
    /// <summary>
    /// Grows past 200 with the live particles, since setting them back drops any the buffer lacks.
    /// </summary>
    ParticleSystem.Particle[] particles = new ParticleSystem.Particle[200];

    public float ParalaxSpeedDifference = 2f;
    public Vector3 _velocity;

    void Start()
    {
        if (GetComponent<ParticleSystem>() == null)
        {
            Debug.LogError("Cannot work without a ParticleSystem!", this);
        }
        else
        {
            particlesSystem = GetComponent<ParticleSystem>();
        }
    }

    public void SetVelocity(Vector3 v)
    {
        // Only the direction is kept: (3, 4, 0) becomes (0.6, 0.8, 0), and the speed comes from
        // ParalaxSpeedDifference.
        _velocity = v.normalized;
    }

    void Update()
    {
        if (particles.Length < particlesSystem.particleCount)
        {
            particles = new ParticleSystem.Particle[particlesSystem.particleCount];
        }
        int count = particlesSystem.GetParticles(particles);

        for (int i = 0; i < count; i++)
        {
            particles[i].position += _velocity * ParalaxSpeedDifference * Time.deltaTime;
        }

        particlesSystem.SetParticles(particles, count);
    }
}
