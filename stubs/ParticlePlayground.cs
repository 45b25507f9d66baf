// Stand-in for the particle asset ParticlePlayground's PlaygroundParticlesC component: it only
// records whether it emits and tells the player; no particles are simulated or drawn.
using UnityEngine;

namespace ParticlePlayground
{
	public class PlaygroundParticlesC : MonoBehaviour
	{
		public bool emit;

		public void Emit(bool setEmission)
		{
			emit = setEmission;
			Engine.Notice("particles: " + name + (setEmission ? " emits" : " stops"));
		}
	}
}
