/*
 * Wraps an int array in a [Serializable] class so it can be serialized as one object.
 */
using System;

[Serializable]
public class ArrayIndexes
{
	public int[] indexes;
}
