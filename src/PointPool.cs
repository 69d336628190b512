/*
 * Pool<T> closed over PointScript, so its items are note scripts.
 */
using UnityEngine;

public class PointPool : Pool<PointScript>
{
	
}
