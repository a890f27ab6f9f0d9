/*
 * Contract for receiving a physics RaycastHit and answering it with a bool.
 */
using UnityEngine;

public interface INoticeRaycast
{
	bool onRaycastHit(RaycastHit hit);
}
