/*
 * Scales all particle systems under the object, inactive ones included, by a factor.
 * InitParticleSystem must run first, caching each system's gravity modifier, start size and start
 * speed. ScaleParticleSystem multiplies those cached values, so repeated calls scale from the
 * originals instead of compounding.
 */
using UnityEngine;

/// <summary>
/// 设置特效大小
/// </summary>
public class ParticleSize : MonoBehaviour {

    private ParticleSystem[] particles;
    private float[] OldStartSize;
    private float[] OldStartSpeed;
    private float[] OldStartModifier;
    private int particleLength;
	// Use this for initialization
	void Start ()
    {

    }

    public void InitParticleSystem()
    {
        particles = transform.GetComponentsInChildren<ParticleSystem>(true);
        particleLength = particles.Length;
        // With no systems found, the arrays stay unallocated and particleLength stays 0, so
        // scaling does nothing.
        if (particleLength <= 0)
            return; 
        OldStartModifier = new float[particleLength];
        OldStartSize = new float[particleLength];
        OldStartSpeed = new float[particleLength];
        for (int i = 0; i < particleLength; i++)
        {
            ParticleSystem par = particles[i];
            if (par == null)
                continue;
            OldStartModifier[i] = par.gravityModifier;
            OldStartSize[i] = par.startSize;
            OldStartSpeed[i] = par.startSpeed;
        }       
    }

    public void ScaleParticleSystem(float scale)
    {
        for (int i = 0; i < particleLength; i++)
        {
            ParticleSystem par = particles[i];
            par.gravityModifier = scale * OldStartModifier[i];
            par.startSize = scale * OldStartSize[i];
            par.startSpeed = scale * OldStartSpeed[i];
            this.SetParticleScalingMode(par);
        }      
    }

    /// <summary>
    /// Switches to Shape scaling mode only when the shape module is enabled; other systems keep
    /// their mode.
    /// </summary>
    public void SetParticleScalingMode(ParticleSystem particle)
    {
        if (particle.shape.enabled)
            particle.scalingMode = ParticleSystemScalingMode.Shape;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
