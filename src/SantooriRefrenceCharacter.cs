/*
 * Groups the body and two hand Animators of one character.
 */
using UnityEngine;

public class SantooriRefrenceCharacter : MonoBehaviour
{
	public Animator MyBody;
	public Animator MyLeftHand;
	public Animator MyRightHand;
}
