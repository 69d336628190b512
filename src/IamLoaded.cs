/*
 * When the scene whose build index matches LevelNumber finishes loading, hides the loading
 * overlay. For scene 3 it also sets up the performers for the current level and starts them
 * paused.
 */
using UnityEngine;

public class IamLoaded : MonoBehaviour {

	public int LevelNumber;
	void OnLevelWasLoaded(int level)
	{
		if(level == LevelNumber)
		{
			SceneLoader.Instance.HideBlackImage();
			if (LevelNumber == 3) {
				switch (LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].Type) {
				case LevelType.Solo:
					CharactersManager.Instance.Init (CharacterType.Solo);
						break;
				default:
					// Non-solo levels get a vocalist only when vocalist audio exists, the same
					// check AuidoManager uses.
					if(LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].VocalistAudio.Length > 0)
					{
							CharactersManager.Instance.Init (CharacterType.GangWithVocal);
					}
					else
					{
						CharactersManager.Instance.Init(CharacterType.Gang);
					}
					break;
				}
				CharactersManager.Instance.ChangeAnimationState (AnimationState.Pause);
			}
		}
	}
}
