/*
 * Selection callbacks: one gets the selected cell view, the other a flag.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo
{
	public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);
	public delegate void SelectedChangedDelegate(bool val);
}
