using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu screens opened so far; the top one is showing and Back returns to the one below.
/// </summary>
public class BackStack
{
	public static Stack<GameObject> stack = new Stack<GameObject>();
}
