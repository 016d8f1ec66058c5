// Stand-in for Unity's Renderer: enabled, world bounds and materials; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[1];
		/// <summary>The copy that reading material made for this renderer, so later reads return it.</summary>
		Material instance;

		/// <summary>The transform as a unit box scaled by lossyScale.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			}
		}

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				if (sharedMaterials.Length == 0)
				{
					sharedMaterials = new Material[1];
				}
				sharedMaterials[0] = value;
			}
		}

		/// <summary>The renderer's own copy of its first material, made on first read.</summary>
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared != null && !ReferenceEquals(shared, instance))
				{
					instance = new Material(shared);
					sharedMaterial = instance;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
	}
}
