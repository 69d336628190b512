/*
 * Two values; NonSkippable is zero and so the default value.
 */
using UnityEngine;

public enum TapsellType {
		NonSkippable,
		Skippable
}
