// Stand-in for InControl, not the real library: the input devices and bindings as the scripts use them.
namespace InControl
{
	internal static class Placeholder { }
}
