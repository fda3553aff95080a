// Stand-in for DOTween: the shop's scripts name its namespace and call nothing in it. A namespace
// is seen from another assembly only through a type in it.
namespace DG.Tweening
{
	internal class Tween
	{
	}
}
