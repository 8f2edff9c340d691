// Stand-in for Unity's engine (UnityEngine): the base of what draws in the world, kept as plain state.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material m_Material;
		public int sortingOrder;
		public int sortingLayerID;
		public string sortingLayerName = "Default";
		public bool castShadows;
		public bool receiveShadows;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		/// <summary>The renderer's own material: a blank one when it has none.</summary>
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material();
				}
				return m_Material;
			}
			set { m_Material = value; }
		}

		/// <summary>With no art to measure, a unit box scaled as the object, at its position.</summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.localScale); }
		}
	}
}
