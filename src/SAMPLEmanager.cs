/*
 * Holds a single Texture reference set in the Inspector.
 */
using UnityEngine;

public class SAMPLEmanager : MonoBehaviour {

	public Texture tex;
}
