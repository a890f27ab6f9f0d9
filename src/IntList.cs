/*
 * Wraps a list of ints in a class; the list starts null.
 */
using System.Collections.Generic;

public class IntList
{
	public List<int> list;
}
