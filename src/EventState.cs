/*
 * Two values; NoConnection is zero and therefore the default value.
 */
using UnityEngine;

public enum EventState {
	NoConnection,
	Availbe
}
