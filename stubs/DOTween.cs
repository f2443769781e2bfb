// Stand-in for the DOTween tweening library: the scripts only import its namespace.
namespace DG.Tweening
{
    public class DOTween
    {
    }
}
