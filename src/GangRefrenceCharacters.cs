/*
 * Holds the three band animators that CharactersManager.Init copies from the spawned prefab.
 */
using UnityEngine;

public class GangRefrenceCharacters : MonoBehaviour {

	public Animator MyTonbaki;
	public Animator MyVioloni;
	public Animator MyAkardeoni;

}
