/*
 * Drives one pooled note: each frame it sets its sprite, and when its z falls between the scene's
 * start and end detect lines it lights its halo and joins its lane detector's list. Passing the
 * end line while still listed during gameplay counts as a miss, unless GoToHalfAlpha set
 * DisableGameOver first. Shortly after activation it searches later pools for a note with nearly
 * the same time and links the two as twins through their signal objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PointScript : Fish 
{

	/// <summary>
	/// Counts from 1, so MyTouchDetecters is indexed with LineNumber - 1 and lane 1 uses detector
	/// 0.
	/// </summary>
	public int LineNumber;
	public float MyTime;
	public Animator Button;
	public Animator ThisAnimator;
	public Animator SpriteAnimator;
	public AwardType MyAwardType = AwardType.Coin;
	public AudioSource Note;
	/// <summary>
	/// True while this note sits in its lane detector's LinePoints list.
	/// </summary>
	public bool _addSelf;
	public bool ThisAward;
	public Transform _thisTransform;
	public Material DeactiveMaterial;
	public Material ActiveMaterial;
	public GameObject Signal1;
	public GameObject Signal2;
	public PointScript MyTwin;
	public GameObject MS1;
	public GameObject MS2;
	public GameObject Halo;
	public SpriteRenderer MySpriteRenderer;
	public Sprite[] MySprites;
	public MeshRenderer mR;
	public bool DisableGameOver;
	bool _firstMaking;

	void Start () {
		DeActivateMaterial ();
		_firstMaking = false;
		// Sprite index 0 is a plain note, 1 a coin reward and 2 any other reward; Update reapplies
		// this every frame.
		if (ThisAward) {
			if (MyAwardType == AwardType.Coin)
				MySpriteRenderer.sprite = MySprites [1];
			else
				MySpriteRenderer.sprite = MySprites [2];
		} else {
			MySpriteRenderer.sprite = MySprites [0];		
		}
	}

	public void SetAnimatorSpeed (float speed , int Line)
	{
		ThisAnimator.speed = speed;
		LineNumber = Line;
	}

	public override void Activate ()
	{
		base.Activate ();
		if (Signal1 != null)
			Signal1.SetActive (false);
		if (Signal2 != null)
			Signal2.SetActive (false);
		// CheckTwin runs after the 0.01 s wait, so MyTime and LineNumber assigned right after
		// Activate are already set.
		StartCoroutine(WaitForCheckTwin(0.01f));
	}

	IEnumerator WaitForCheckTwin (float s)
	{
		yield return new WaitForSeconds(s);
		CheckTwin ();
	}

	void Update () {
		if (!_firstMaking) {
			_firstMaking = true;
		}
		if (ThisAward) {
			if (MyAwardType == AwardType.Coin)
				MySpriteRenderer.sprite = MySprites [1];
			else
				MySpriteRenderer.sprite = MySprites [2];
		} else {
			MySpriteRenderer.sprite = MySprites [0];		
		}
		// Notes move toward lower z, and the hit window lies between StartDetectLine and
		// EndDetectLine; _addSelf keeps a note from being added twice.
		if (_thisTransform.position.z < GameScene.Instance.StartDetectLine.position.z && !_addSelf)
		{
			if (_thisTransform.position.z > GameScene.Instance.EndDetectLine.position.z)
			{
				_addSelf = true;
				ActivateMaterial ();
				GameScene.Instance.MyTouchDetecters[LineNumber - 1].LinePoints.Add(this);
				// In a tutorial match, the first note to reach the window opens the learning page
				// and is removed at once, so it can never be missed.
				if (MainManager.Instance.ToturialMatch && !ToturialScript.Instance.WelcomeShowPage)
				{
					ToturialScript.Instance.WelcomeShowPage = true;
					GameScene.Instance.ShowLearning();
					DeactiveTwin();
					DeActivateMaterial();
					GameScene.Instance.MyTouchDetecters[LineNumber - 1].LinePoints.Remove(this);
					Debug.Log(name + ": ToDeactive");
					Deactivate ();
					_addSelf = false;
				}
			}
		}
		
		
		// A note still listed past the end line during gameplay was missed.
		if (_thisTransform.position.z < GameScene.Instance.EndDetectLine.position.z && _addSelf && GameScene.Instance.CurrentGameState == GameStates.GamePlay) {
			_addSelf = false;
			DeActivateMaterial ();
			GameScene.Instance.MyTouchDetecters[LineNumber - 1].LinePoints.Remove(this);
			if (DisableGameOver == false)
			{
				GameScene.Instance.Mistake();
				WrongCanvas.Instance.ShowWrong(LineNumber - 1,false);
				AuidoManager.Instance.PlayMistake();
			}
			else
			{
				// A note set by GoToHalfAlpha passes without penalty, and its flag is cleared for
				// the next pooled use.
				SpriteAnimator.SetBool("HalfAlpha",false);
				DisableGameOver = false;
			}
			DeactiveTwin();
			DeActivateMaterial ();
			GameScene.Instance.MyTouchDetecters[LineNumber - 1].LinePoints.Remove(this);
			Deactivate ();
		}
		
	}

	public void ActivateMaterial ()
	{
		Halo.SetActive (true	);
	}
	public void DeActivateMaterial ()
	{
		Halo.SetActive (false);
	}

	public void CheckTwin ()
	{
		MyTwin = null;
		// Only lanes 1 and 2 search: lane 1 looks in pools 1 and 2, and lane 2 in pool 2. Any item
		// within 0.05 s matches, so 2.00 pairs with 2.03 but not with 2.06. If lane 1 matches in
		// both pools, the pool-2 note ends up as MyTwin and both signals light.
		switch (LineNumber) {
			case 1:
			for (int i = 0 ; i < GameScene.Instance.MyPointPool[1].items.Length ; i++)
			{
				if (GameScene.Instance.MyPointPool[1].items[i].MyTime < MyTime + 0.05f 
				    && GameScene.Instance.MyPointPool[1].items[i].MyTime > MyTime - 0.05f)
				{
					MyTwin = GameScene.Instance.MyPointPool[1].items[i];
					MyTwin.MyTwin = this;
					MyTwin.MS1 = Signal1;
					MyTwin.MS2 = null;
					Signal1.SetActive (true);
					Signal2.SetActive (false);
					break;
				}
			}
			for (int i = 0 ; i < GameScene.Instance.MyPointPool[2].items.Length ; i++)
			{
				if (GameScene.Instance.MyPointPool[2].items[i].MyTime < MyTime + 0.05f 
				    && GameScene.Instance.MyPointPool[2].items[i].MyTime > MyTime - 0.05f)
				{
					MyTwin = GameScene.Instance.MyPointPool[2].items[i];
					MyTwin.MyTwin = this;
					MyTwin.MS1 = Signal1;
					MyTwin.MS2 = Signal2;
					Signal1.SetActive (true);
					Signal2.SetActive (true);
					break;
				}
			}
			break;
			case 2 :
			for (int i = 0 ; i < GameScene.Instance.MyPointPool[2].items.Length ; i++)
			{
				if (GameScene.Instance.MyPointPool[2].items[i].MyTime < MyTime + 0.05f 
				    && GameScene.Instance.MyPointPool[2].items[i].MyTime > MyTime - 0.05f)
				{
					MyTwin = GameScene.Instance.MyPointPool[2].items[i];
					MyTwin.MyTwin = this;
					MyTwin.MS1 = Signal1;
					MyTwin.MS2 = null;
					Signal1.SetActive (true);
					break;
				}
			}
			break;
		}
	}
	public void DeactiveTwin ()
	{
		if (MS1 != null)
		{
			MS1.SetActive (false);
			MS1 = null;
		}
		if (MS2 != null)
		{
			MS2.SetActive(false);
			MS2 = null;
		}
	}

	public void GoToHalfAlpha ()
	{
		DisableGameOver = true;
		SpriteAnimator.SetBool("HalfAlpha",true);
	}
}
