// Stand-in for Unity's engine (UnityEngine): a 2D physics body of unit mass. No physics runs: forces add up to a velocity kept as state.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public void AddForce(Vector2 force)
		{
			velocity += force * Time.fixedDeltaTime;
		}
	}
}
