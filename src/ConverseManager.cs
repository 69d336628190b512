/*
 * Runs a two-sided dialogue with a typewriter text effect. ShowConverse loads the dialogue lines
 * and shows the speaker's portrait and speech bubble on the right (slot 0) or left (slot 1). Once
 * WaitForTextShowing is set, it types the line out one character at a time. AnimationsEnd calls
 * ShowConverse again, either to type the text or to move to the next line. TapOrClick either skips
 * to the full line or, once a line is finished, hides its bubble so the next line can follow.
 * IndexOfDilog is the shared cursor: the typing coroutine advances it, and ShowConverse resets it
 * to 0 and hides everything when it reaches the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ConverseManager : MonoBehaviour {

	[System.Serializable]
	public class Character
	{
		public GameObject GM;
		public Image Photo;
		public Image ConversationPanel;
		public Text Conversation;

		public Animator ConversationAnimator;

		public Animator CharacterAniamtor;
	}
	
	public delegate void ConverseDialogEvent();

	public static event ConverseDialogEvent OnConversDialogEvent;

	private static ConverseManager _refrence = null;
	public static ConverseManager Instance
	{
		get
		{
			return _refrence;
		}
	}

	public ConverseFeed[] ConverseFeed;

	private ConverseFeed.Feed[] MyDialogs;

	public float ShowCharDelay;

	public GameObject TapButtonGameObject;

	public Button TapButton;

	/// <summary>
	/// Debounce flag: TapOrClick clears it and CanTapRecharge restores it after half a second.
	/// </summary>
	public bool CanTapInConverse = true;

	public Sprite[] ChracterSprite;

	public Character[] MyCharacters;

	/// <summary>
	/// Per-slot buffers holding the text typed so far, indexed like MyCharacters.
	/// </summary>
	public string[] TextShowChracter;

	public bool ConverseSystemInUse;

	/// <summary>
	/// True once a line is fully typed, so the next tap dismisses it.
	/// </summary>
	public bool WaitingForReaction;

	/// <summary>
	/// Set by AnimationsEnd(false, ...) so the next ShowConverse call starts typing; ShowDialogText
	/// clears it.
	/// </summary>
	public bool WaitForTextShowing;

	/// <summary>
	/// Becomes true half a second into typing; only after that can a tap skip to the full line.
	/// </summary>
	public bool ShowingText;

	public bool Taped;

	public bool CanUseTap = true;

	/// <summary>
	/// Index of the next line to show.
	/// </summary>
	public int IndexOfDilog;

	public int CurrentPos;

	public string[] line;

	public int CurrentId;

	private ConversesFeeds _currentConverse;
	void Awake()
	{
		_refrence = this;
	}

	// Use this for initialization
	void Start () {
	
		TapButtonGameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		// Space starts the first conversation from the keyboard.
		if (Input.GetKeyDown (KeyCode.Space)) {
			ShowConverse (ConversesFeeds.FirstConverse);		
		}

	}

	public void ShowConverse(ConversesFeeds state)
	{
		if (!MyCharacters [0].GM.activeSelf) {
			MyCharacters [0].GM.SetActive (true);
		}
		if (!MyCharacters [1].GM.activeSelf) {
			MyCharacters [1].GM.SetActive (true);
		}
		if (!TapButtonGameObject.activeSelf) {
			TapButtonGameObject.SetActive (true);		
		}
		switch (state) {
		case ConversesFeeds.FirstConverse:
		{
			_currentConverse = ConversesFeeds.FirstConverse;	
			// The lines are reloaded from ConverseFeed[1] on every call, so IndexOfDilog alone
			// keeps the position.
			MyDialogs = ConverseFeed[1].Dialog.ToArray();
			break;
		}
	
		default:break;
		}

		// Past the last line the dialogue closes and the cursor rewinds for the next time.
		if (IndexOfDilog == MyDialogs.Length) {
			IndexOfDilog = 0;
			MyCharacters [0].GM.SetActive (false);
			MyCharacters [1].GM.SetActive (false);
			TapButtonGameObject.SetActive (false);
			return;
		}
			if (!MyCharacters [RightOrLeft(MyDialogs[IndexOfDilog].Pos)].ConversationAnimator.GetBool ("Show")) {
				MyCharacters [RightOrLeft(MyDialogs[IndexOfDilog].Pos)].ConversationAnimator.SetBool ("Show", true);
			}
			// The portrait sprite is swapped only while that slot's character is hidden, so a
			// visible speaker's image does not change.
			if (!MyCharacters [RightOrLeft(MyDialogs[IndexOfDilog].Pos)].CharacterAniamtor.GetBool ("Show"))
			{
				if (MyCharacters [RightOrLeft(MyDialogs[IndexOfDilog].Pos)].Photo.sprite != ChracterSprite [CharacterSpriteId(MyDialogs[IndexOfDilog].Character)]) {
					MyCharacters [RightOrLeft (MyDialogs [IndexOfDilog].Pos)].Photo.sprite = ChracterSprite [CharacterSpriteId (MyDialogs [IndexOfDilog].Character)];
				}
				
			}
			// Remembered so TapOrClick can tell whether the next line comes from the other side.
			CurrentPos = RightOrLeft (MyDialogs [IndexOfDilog].Pos);
			MyCharacters [RightOrLeft(MyDialogs[IndexOfDilog].Pos)].CharacterAniamtor.SetBool ("Show", true);	
		if (WaitForTextShowing) {
			ShowDialogText (MyDialogs [IndexOfDilog].Dialog, RightOrLeft(MyDialogs[IndexOfDilog].Pos));
		}

	}

	/// <summary>
	/// Right maps to slot 0; Left and any other value map to slot 1.
	/// </summary>
	public int RightOrLeft(Positions pos)
	{
		if (pos == Positions.Right) {
			return 0;
		} else {
			return 1;	
		}	
	}

	/// <summary>
	/// Player gives 0, ManagerMan 1, Girl and any other value 2, as indexes into ChracterSprite.
	/// </summary>
	public int CharacterSpriteId(Characters ch)
	{
		switch(ch)
		{
		case Characters.Player:
		{
			return 0;
		}
		
		case Characters.ManagerMan:
		{
			return 1;
		}
		
		
		case Characters.Girl:
		{
			return 2;
		}
		
		default:
		{
			return 2;
		}
		
		}
	}

	public void AnimationsEnd(bool Hide,int id)
	{
		// Hide true re-enables tapping and shows the next line without typing; false records the
		// slot id that TapOrClick uses and starts typing the current line.
		if (Hide) {
			CanUseTap = true;
			WaitForTextShowing = false;
			ShowConverse (_currentConverse);
		} else {
			CurrentId = id;
			Debug.Log(id);
			WaitForTextShowing = true;
			ShowConverse (_currentConverse);
		}
	}


	public void ShowDialogText(string converse , int label)
	{
		WaitForTextShowing = false;
		// Both slots are cleared, not only the one about to type.
		TextShowChracter [0] = string.Empty;
		TextShowChracter [1] = string.Empty;
		
		MyCharacters [0].Conversation.text = string.Empty;
		MyCharacters [1].Conversation.text = string.Empty;
		
		WaitingForReaction = false;

		StartCoroutine (WaitForCanShowChar (converse.ToCharArray(), label));

	}

	IEnumerator WaitForCanShowChar(char[] mChar , int label)
	{
		// Skipping becomes possible only after 0.5 seconds, so a tap in the first half second does
		// not skip the new line.
		StartCoroutine(CanTap(0.5f));
		for (int a = 0; a < mChar.Length; a++) {

			// Example: a 20-character line with ShowCharDelay 0.05 takes about one second to type.
			yield return new WaitForSeconds (ShowCharDelay);
			TextShowChracter[label] += mChar [a];
			MyCharacters [label].Conversation.text = RTLService.RTL.GetText (TextShowChracter[label],RTLService.RTL.NumberFormat.LOCALE,false,25);
			// A tap rebuilds the full line at once and ends the typing loop.
			if (Taped)
			{
				Taped = false;
				TextShowChracter[label] = string.Empty;
				for (int c = 0; c < mChar.Length; c++) {
					TextShowChracter[label] += mChar [c];
				}
				MyCharacters [label].Conversation.text = RTLService.RTL.GetText (TextShowChracter[label],RTLService.RTL.NumberFormat.LOCALE,false,25);
				break;
				}
		}
			WaitingForReaction = true;
			ShowingText = false;
			// The cursor advances only once the text is complete, so the next ShowConverse call
			// shows the following line.
			IndexOfDilog++;

	}

	IEnumerator CanTap(float s)
	{
		yield return new WaitForSeconds(s);
		ShowingText = true;
	}

	public void TapOrClick()
	{
		if (CanTapInConverse) {
			CanTapInConverse = false;
			StartCoroutine (CanTapRecharge(0.5f));
			// Dismissing a finished line clears and hides its bubble; the character also hides if
			// the next line is on the other side or there is no next line.
			if (WaitingForReaction) {
				CanUseTap = false;
				MyCharacters [CurrentId].Conversation.text = string.Empty;
				MyCharacters [CurrentId].ConversationAnimator.SetBool ("Show", false);

				if (IndexOfDilog < MyDialogs.Length) {

					if (RightOrLeft (MyDialogs [IndexOfDilog].Pos) != CurrentPos) {
						MyCharacters [CurrentId].CharacterAniamtor.SetBool ("Show", false);
					}
				} else {
					MyCharacters [CurrentId].CharacterAniamtor.SetBool ("Show", false);
				}
			} else {
				// While a line is typing, a tap counts only after CanTap has set ShowingText.
				if (CanUseTap) {
					if (ShowingText) {
						Taped = true;
					}
				}
			}
		}

	}

	IEnumerator CanTapRecharge(float s)
	{
		yield return new WaitForSeconds (s);
		CanTapInConverse = true;
	}


}
