// A plain stand-in for the Unity engine's rendering parts, written for this project (not Unity's
// code). Nothing is drawn: renderers, materials, lights and particle systems only hold the state
// the scripts set and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Color colorValue = Color.white;
		private Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(string aName)
		{
			name = aName;
		}

		public Material(Material aSource)
		{
			name = aSource.name;
			colorValue = aSource.colorValue;
			floats = new Dictionary<string, float>(aSource.floats);
		}

		public Color color { get { return colorValue; } set { colorValue = value; } }

		public void SetFloat(string aName, float aValue)
		{
			floats[aName] = aValue;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private bool isEnabled = true;
		[SerializeField] private Material[] materials = new Material[0];
		// The copy this renderer made for itself; not copied, so a copied renderer makes its own.
		[NonSerialized] private Material ownMaterial;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		/// <summary>
		/// Like the engine, reading gives a copy of the array and writing stores a copy, so
		/// changing the array afterwards doesn't change the renderer.
		/// </summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])materials.Clone(); }
			set { materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		/// <summary>
		/// The first read gives this renderer its own copy of its first material, so changing it
		/// leaves the other renderers that shared it alone.
		/// </summary>
		public Material material
		{
			get
			{
				if (materials.Length == 0 || materials[0] == null) {
					return null;
				}
				if (materials[0] != ownMaterial) {
					// A new array, since a copied renderer may still share the old one.
					ownMaterial = new Material(materials[0]);
					Material[] theMaterials = (Material[])materials.Clone();
					theMaterials[0] = ownMaterial;
					materials = theMaterials;
				}
				return ownMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		[SerializeField] private Color colorValue = Color.white;

		public Color color { get { return colorValue; } set { colorValue = value; } }
	}

	public class ParticleSystem : Component
	{
		[SerializeField] private bool enableEmissionValue = true;
		[SerializeField] private Color startColorValue = Color.white;

		public bool enableEmission { get { return enableEmissionValue; } set { enableEmissionValue = value; } }
		public Color startColor { get { return startColorValue; } set { startColorValue = value; } }
	}
}
