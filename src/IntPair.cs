/*
 * A mutable integer pair; as a class, every copy of a reference shares one instance.
 */
using UnityEngine;

public class IntPair
{
	public int x, y;

	public IntPair(int _x, int _y)
	{
		x = _x;
		y = _y;
	}
}
