// Stand-in for Unity's engine (UnityEngine), not the real library: sprites are blank placeholders.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
	}
}
