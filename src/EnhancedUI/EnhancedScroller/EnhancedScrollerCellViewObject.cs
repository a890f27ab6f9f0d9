/*
 * Callback shapes for a scroller cell view's lifecycle. The instantiation and reuse callbacks also
 * receive the owning scroller, while the visibility and pending-recycle callbacks get only the
 * cell view.
 */
using UnityEngine;
using EnhancedScrollerDemos.CellEvents;

namespace EnhancedUI.EnhancedScroller
{
	public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);

	public delegate void CellViewInstantiated (EnhancedScroller scroller, EnhancedScrollerCellView cellView);

	public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);

	public delegate void CellViewReused (EnhancedScroller scroller, EnhancedScrollerCellView cellView);
}
