/*
 * Keeps the animator references for the on-stage performers and switches them between playing and
 * finished states. Init finds the santoor player by its "Santoori" tag. For the Gang and
 * GangWithVocal types it also instantiates the band and vocalist prefabs and caches their
 * animators. ChangeAnimationState then toggles the band's Finish flag, and PlaySantoriHand
 * alternates the santoor hands. Init has to run before the other methods, because they use the
 * animators it assigns.
 */
using UnityEngine;

public class CharactersManager : MonoBehaviour {
	
	private static CharactersManager _refrence = null;
	public static CharactersManager Instance
	{
		get
		{
			return _refrence;
		}
	}

	public SantooriRefrenceCharacter SantooriRefrence;
	public GangRefrenceCharacters GangRefrence;
	public VocalistRefrenceScript VocalistRefrence;

	/// <summary>
	/// Filled by Init from the Santoori reference, so hidden in the Inspector.
	/// </summary>
	[HideInInspector]
	public Animator SantooriBody;
	[HideInInspector]
	public Animator SantooriLeftHand;
	[HideInInspector]
	public Animator SantooriRightHand;
	
	[HideInInspector]
	public Animator Tonbaki;
	[HideInInspector]
	public Animator Violoni;
	[HideInInspector]
	public Animator Akardeoni;
	
	[HideInInspector]
	public Animator Vocalist;
	[HideInInspector]
	public GameObject VocalistDahan;

	public GameObject GangPrefab;
	public GameObject VocalistPrefab;

	public Vector3 GangPos;
	public Vector3 VocalistPos;

	/// <summary>
	/// Set by Init; ChangeAnimationState branches on it.
	/// </summary>
	public CharacterType CurrentType; 
	public AnimationState CurrentAnimationState;

	/// <summary>
	/// Which santoor hand strikes next: true for left, false for right.
	/// </summary>
	public bool RightOrLeft;
	void Awake()
	{
		_refrence = this;
	}
	
	public void Init(CharacterType type)
	{
		SantooriRefrence = GameObject.FindGameObjectWithTag("Santoori").GetComponent<SantooriRefrenceCharacter>();
		SantooriBody = SantooriRefrence.MyBody;
		SantooriLeftHand = SantooriRefrence.MyLeftHand;
		SantooriRightHand = SantooriRefrence.MyRightHand;

		// Solo only records the type; the band and vocalist fields stay unset.
		switch(type)
		{
		case CharacterType.Solo:
		{
			CurrentType = CharacterType.Solo;
			break;
		}
			
		case CharacterType.Gang:
		{
				CurrentType = CharacterType.Gang;
				GangRefrence = Instantiate(GangPrefab,GangPos,new Quaternion(0,0,0,0)).GetComponent<GangRefrenceCharacters>();
				Violoni = GangRefrence.MyVioloni;
				Tonbaki = GangRefrence.MyTonbaki;
				Akardeoni = GangRefrence.MyAkardeoni;
			break;
		}
			
		case CharacterType.GangWithVocal:
		{
				CurrentType = CharacterType.GangWithVocal;
				GangRefrence = Instantiate(GangPrefab,GangPos,new Quaternion(0,0,0,0)).GetComponent<GangRefrenceCharacters>();
				Violoni = GangRefrence.MyVioloni;
				Tonbaki = GangRefrence.MyTonbaki;
				Akardeoni = GangRefrence.MyAkardeoni;
				VocalistRefrence = Instantiate(VocalistPrefab, VocalistPos, new Quaternion(0,0,0,0)).GetComponent<VocalistRefrenceScript>();
				Vocalist = VocalistRefrence.MyVocalist;
				VocalistDahan = VocalistRefrence.DahanObj;
			break;
		}
			
		}
	}
	
	public void ChangeAnimationState(AnimationState state)
	{
		// Play clears and Pause sets the Finish bool on all three band animators; Solo has no band
		// animators to change.
		switch(state)
		{
		case AnimationState.Play:
		{
			switch (CurrentType) {
				case CharacterType.Solo:
				{
					break;
				}
				case CharacterType.Gang:
				{
					Tonbaki.SetBool ("Finish", false);
					Violoni.SetBool ("Finish", false);
					Akardeoni.SetBool ("Finish", false);
					break;
				}
				case CharacterType.GangWithVocal:
				{
					Tonbaki.SetBool ("Finish", false);
					Violoni.SetBool ("Finish", false);
					Akardeoni.SetBool ("Finish", false);
					break;
				}
				default:
					break;
			}
			break;
		}
			
		case AnimationState.Pause:
		{
			switch (CurrentType) {
				case CharacterType.Solo:
				{
					break;
				}
				case CharacterType.Gang:
				{
					Tonbaki.SetBool ("Finish", true);
					Violoni.SetBool ("Finish", true);
					Akardeoni.SetBool ("Finish", true);
					break;
				}
				case CharacterType.GangWithVocal:
				{
					Tonbaki.SetBool ("Finish", true);
					Violoni.SetBool ("Finish", true);
					Akardeoni.SetBool ("Finish", true);
					break;
				}
				default:
					break;
			}
			
			break;
		}
			
		default:
			break;
		}
	}

	public void PlaySantoriHand()
	{
		// Example: starting from false, successive calls strike right, left, right, left.
		if (RightOrLeft) {
			SantooriLeftHand.SetTrigger ("Play");
		} else {
			SantooriRightHand.SetTrigger ("Play");
		}

		RightOrLeft = !RightOrLeft;
	}
}
