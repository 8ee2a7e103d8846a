// Stand-in for UnityEngine.Material (Unity 4 engine): inert, stores its shader and the properties set on it (every material starts with _Color white and _MainTex).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		struct Property
		{
			public string name;
			public Color color;
			public float value;
			public Texture texture;
		}

		List<Property> properties = new List<Property>();
		internal Renderer instanceOwner;
		public Shader shader;
		public int renderQueue = 2000;

		Material() { }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
			SetColor("_Color", Color.white);
			SetTexture("_MainTex", null);
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			properties.AddRange(source.properties);
		}

		int Index(string name, bool create)
		{
			for (int i = 0; i < properties.Count; i++)
				if (properties[i].name == name) return i;
			if (!create) return -1;
			properties.Add(new Property { name = name, color = Color.clear });
			return properties.Count - 1;
		}
		Property Get(string name) { int i = Index(name, false); return i < 0 ? new Property() : properties[i]; }

		/// <summary>
		/// Unity answers from the shader's properties; here only names set on this material, or the
		/// two set at construction, count.
		/// </summary>
		public bool HasProperty(string propertyName) { return Index(propertyName, false) >= 0; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Color GetColor(string propertyName) { return Get(propertyName).color; }
		public void SetColor(string propertyName, Color value) { int i = Index(propertyName, true); Property p = properties[i]; p.color = value; properties[i] = p; }
		public float GetFloat(string propertyName) { return Get(propertyName).value; }
		public void SetFloat(string propertyName, float value) { int i = Index(propertyName, true); Property p = properties[i]; p.value = value; properties[i] = p; }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public Texture GetTexture(string propertyName) { return Get(propertyName).texture; }
		public void SetTexture(string propertyName, Texture value) { int i = Index(propertyName, true); Property p = properties[i]; p.texture = value; properties[i] = p; }
	}
}
