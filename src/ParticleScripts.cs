using UnityEngine;

/// <summary>
/// Celebration effects. This build has no particle system, so an effect is logged.
/// </summary>
public class ParticleScripts : MonoBehaviour
{
    public static ParticleScripts instance;

    public enum particleNames { fireworkOrange }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SimulateParticle(particleNames particle)
    {
        Debug.Log("Particles: " + particle);
    }
}
