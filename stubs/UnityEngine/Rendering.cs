// Stand-in for Unity's engine (UnityEngine), not the real library: renderers keep their materials
// and blend-shape weights; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(Material source) { name = source.name; color = source.color; }
		Material() { }
	}

	/// <summary>
	/// It holds no mesh in this stub, unlike Unity's MeshFilter, which has mesh and sharedMesh.
	/// </summary>
	public class MeshFilter : Component { }

	/// <summary>material(s) get gives this renderer's own copies (made on first use); set replaces them.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool instanced;
		public Material sharedMaterial { get { return sharedMaterials.FirstOrDefault(); } set { sharedMaterials = new[] { value }; instanced = false; } }
		public Material[] materials
		{
			get
			{
				if (!instanced) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); instanced = true; }
				return (Material[])sharedMaterials.Clone();
			}
			set { sharedMaterials = (Material[])value.Clone(); instanced = true; }
		}
		public Material material
		{
			get { var m = materials; return m.Length > 0 ? m[0] : null; }
			set { var m = (Material[])sharedMaterials.Clone(); if (m.Length == 0) m = new Material[1]; m[0] = value; materials = m; }
		}
		/// <summary>
		/// Here bounds is a box centred on the transform's position and sized by its lossy scale,
		/// unlike Unity, which bounds the drawn mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		[NonSerialized] readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		public float GetBlendShapeWeight(int index) { return weights.TryGetValue(index, out var w) ? w : 0f; }
		public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
	}
}
