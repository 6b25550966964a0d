// Stand-in for DOTween (DG.Tweening), not the real library.
namespace DG.Tweening
{
	internal static class Placeholder { }
}
