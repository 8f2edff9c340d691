// Stand-in for Unity's engine (UnityEngine): draws a particle system (nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
	}
}
