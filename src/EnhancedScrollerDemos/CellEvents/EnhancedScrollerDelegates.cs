/*
 * Click callbacks for cell buttons, one carrying an int and one a string.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.CellEvents
{
	public delegate void CellButtonIntegerClickedDelegate(int value);
	public delegate void CellButtonTextClickedDelegate(string value);
}
