/*
 * Scroller-level callback shapes, each taking the scroller first. They add the scroll value and
 * position, a scrolling or tweening flag, or the snapped cell index, data index and cell view.
 */
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

	public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);

	public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex, EnhancedScrollerCellView cellView);

	public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
}
