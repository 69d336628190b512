/*
 * On enable, walks the week's level buttons in order and picks as ActiveButton the first unlocked
 * one whose next button is locked, or the last button if it is reached unlocked.
 * ShowActiveButtonHalo then highlights that choice.
 */
using UnityEngine;

public class WeekScript : MonoBehaviour
{
    public LevelsButtonScript[] MyButton;
    public LevelsButtonScript ActiveButton;

    void OnEnable()
    {

        // For unlock flags T, T, F the choice is index 1; if no button qualifies, ActiveButton
        // keeps its previous value.
        for (int i = 0; i < MyButton.Length; i++)
        {
            if (LevelManager.Instance.levels[MyButton[i].LevelNumber - 1].UnLock)
            {
                if (i < MyButton.Length - 1)
                {
                    if (LevelManager.Instance.levels[MyButton[i + 1].LevelNumber - 1].UnLock == false)
                    {
                        ActiveButton = MyButton[i];
                        break;
                    }
                }
                else
                {
                    ActiveButton = MyButton[i];
                    break;
                }
            }
        }
    }

    public void ShowActiveButtonHalo()
    {
        ActiveButton.ShowActiveHolo();
    }
}
