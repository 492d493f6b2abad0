// Stand-in for DOTween: Canvans has its using directive and calls nothing of it.
namespace DG.Tweening { }
