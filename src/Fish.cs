/*
 * Base for pooled objects: activation and IsActive work on the cached myGameObject, which Reset or
 * Pool fills in.
 */
using UnityEngine;

public class Fish : MonoBehaviour 
{
	public GameObject myGameObject;
	
	void Reset()
	{
		myGameObject = this.gameObject;
	}
	
	public bool IsActive
	{
		get
		{
			return myGameObject.activeSelf;
		}
	}
	
	public virtual void Activate()
	{
		myGameObject.SetActive(true);
	}
	
	public virtual void Deactivate()
	{
		myGameObject.SetActive(false);
		Debug.Log(name + " : " + gameObject.activeSelf);
	}
}
