/*
 * Emits random bursts from this object's particle system at a jittered interval instead of a
 * steady rate.
 */
using UnityEngine;

public class ElectricBoxParticles : MonoBehaviour
{
    private float lastTime;
    private float newRate;
    public float fireRate = 5;
    public bool randomizeFireRate = true;
    public float randomNum = 1;
    public int minParticles;
    public int maxParticles = 5;

    void Awake()
    {
        lastTime = Time.time;
        newRate = fireRate;
    }

    void Update()
    {
        if (lastTime + newRate < Time.time)
        {
            // The int overload of Random.Range excludes its maximum, so the defaults emit 0 to 4
            // particles.
            GetComponent<ParticleSystem>().Emit(Random.Range(minParticles, maxParticles));
            lastTime = Time.time;
            // With the defaults, the next wait is drawn from 4 to 6 seconds.
            if (randomizeFireRate)
                newRate = Random.Range(fireRate - randomNum, fireRate + randomNum);
        }
    }
}
