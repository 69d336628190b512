using UnityEngine;
using UnityEngine.UI;

public class GemUiPrefab : MonoBehaviour {

	public Image MyGem;

	public Animator MyAnimator;
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
