/*
 * Spawns timed note points for one lane. Start schedules a spawn for each WaitTimes entry after
 * the first, two seconds ahead of its time, and picks the lane's button animator. Each spawned
 * point receives that animator and the lane's AudioSource and is destroyed after 2.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Line1Manager : MonoBehaviour {

	private static Line1Manager _refrence = null;
	public static Line1Manager Instance
	{
		get
		{
			return _refrence;
		}
	}
	void Awake()
	{
		_refrence = this;
	}

	public int LineNumber;

	public int StepCounter;
	public LevelDetails MyLevel;

	public List<float> WaitTimes;

	public GameObject PointPrefab;

	public Transform StartLineTeriggerTransform;
	public Transform EndLineTriggerTransform;
	public Transform MakePos;

	public Animator L1b;
	public Animator L2b; 
	public Animator L3b;

	public AudioSource myA;

	private Animator myLb;
	// Use this for initialization
	void Start () {
	
		StepCounter = 1;

		_canCreate = true;

		// Example: WaitTimes {0, 3, 5} spawns points at 1 and 3 seconds; entry 0 is skipped.
		for(int a = 1 ; a < WaitTimes.Count ; a++)
		{
			StartCoroutine(PointCreatorIE(WaitTimes[a] - 2));	
		}

		// This runs after the coroutines start, but each waits until at least a later frame, so
		// myLb is set before any spawn. Line numbers other than 1 to 3 leave it null.
		switch (LineNumber)
		{

			case 1:
			{
				myLb = L1b;
				break;
			}
		
			case 2:
			{
				myLb = L2b;
				break;
			}


			case 3:
			{
				myLb = L3b;
				break;
			}



			default:
				break;
		}

	}

	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator PointCreatorIE(float time)
	{
		yield return new WaitForSeconds (time);

		PointCreator ();
	}


	void PointCreator()
	{
		GameObject point = Instantiate (PointPrefab,MakePos.position,MakePos.rotation);

		PointScript pointScript = point.GetComponent<PointScript> ();

		pointScript.Button = myLb ;

		pointScript.Note = myA ;
		Destroy (point,2.5f);

	}

	private bool _canCreate;
	public void OnResetClick()
	{
		// Reloads scene 0, the first scene in the build.
		Application.LoadLevel (0);
	}
}
