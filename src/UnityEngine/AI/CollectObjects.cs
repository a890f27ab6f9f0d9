/*
 * Modes that tell a build which scene objects to collect, numbered 0 to 2 in declaration order.
 */
using UnityEngine;

namespace UnityEngine.AI
{
	public enum CollectObjects
	{	All, 						//All objects.
		Volume,						//Only the objects that are intersecting with the provided volume.  The camparision is done based on the bounding volumme of the object and the bounding volume of the object.
		Children,					//Only child objects - the object on which the build component was added and all its children.
	};
}
