// Stand-in for the EnhancedScroller plug-in: the base of a scroller cell, with the index of its data.
namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : UnityEngine.MonoBehaviour
    {
        public int dataIndex;
    }
}
