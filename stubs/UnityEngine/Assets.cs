// Stand-in for Unity's asset types: art (Texture, Texture2D, Sprite, Material, Mesh, AudioClip) is
// a blank placeholder with its name; a TextAsset holds its text.
namespace UnityEngine
{
	public class Texture : Object { public int width = 64, height = 64; }
	public class Texture2D : Texture { }
	public class Sprite : Object { public Texture2D texture; }
	public class AudioClip : Object { public float length = 1; }
	public class TextAsset : Object
	{
		public string text = "";
	}
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public void SetTexture(string property, Texture t) { if (property == "_MainTex") mainTexture = t; }
	}
}
