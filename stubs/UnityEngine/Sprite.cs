// Stand-in for Unity's engine (UnityEngine), not the real library: sprites are blank placeholders.
namespace UnityEngine
{
	public class Sprite : Object { }
}
