// Stand-in for the MoreMountains.Tools namespace of the Corgi Engine, not the real library: imported
// by the splash, nothing of it is used.
namespace MoreMountains.Tools
{
	internal static class Placeholder { }
}
