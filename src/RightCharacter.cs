/*
 * Animation event receivers that tell ConverseManager which character id finished hiding or
 * showing.
 */
using UnityEngine;

public class RightCharacter : MonoBehaviour 
{
	public ConverseManager MyManager;
	public int id;
	
	public void OnAnimationHideEnd ()
	{
		MyManager.AnimationsEnd (true,id);
	}
	public void OnAnimationShowEnd ()
	{
		MyManager.AnimationsEnd (false,id);
	}
}
