/*
 * Keeps a particle emitter on this object and staggers its particles' remaining energies, in edit
 * mode as well as in play. OnEnable adds components named MeshParticleEmitter and ParticleRenderer
 * when they are missing, Update calls RandomizeUV every frame, and UpdateMesh copies the parent's
 * shared mesh onto this object.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode()]
public class ParticleVegetation : MonoBehaviour
{
	public bool refresh;
	
	public virtual void Update ()
	{
		var emitter = GetComponent("MeshParticleEmitter") as ParticleEmitter;
		var particleRenderer = GetComponent(typeof(ParticleRenderer)) as ParticleRenderer;
		
		RandomizeUV();
	}
	
	public virtual void OnEnable ()
	{
		if(!GetComponent("MeshParticleEmitter"))
			gameObject.AddComponent("MeshParticleEmitter");
		if(!GetComponent("ParticleRenderer"))
			gameObject.AddComponent("ParticleRenderer");
	}
	
	public virtual void OnDisable ()
	{
	}
	
	public virtual void RandomizeUV ()
	{
		var particles = gameObject.particleEmitter.particles as Particle[];
		// Acts only when there are two or more particles and the first two have equal energy; once
		// randomized they usually differ, so later frames skip the rewrite.
		if(particles.Length > 1 && particles[0].energy == particles[1].energy)
		{
			for (var index = 0; index < particles.Length; index++)
			{
				particles[index].energy = Random.Range(0.001f, particles[index].startEnergy);
			}
			gameObject.particleEmitter.particles = particles;
		}
	}
	
	public virtual void UpdateMesh ()
	{
		var gameObjectMesh = (gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh;
		var lodMesh = ((transform.parent as Transform).gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh;
		// The mesh is swapped and the particles cleared only when this mesh differs from the
		// parent's or refresh is set; refresh resets after one use.
		if((gameObjectMesh != lodMesh) || refresh)
		{
			refresh = false;
			(gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh = lodMesh;
			(gameObject.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).ClearParticles();
		}
	}
	
	public virtual void Main ()
	{
	}
}
