/*
 * Checks the two layouts of SubDialogWindow. Show with one message fills only the centre line and
 * shows only the centre button. Show with two lines and true fills the top and second lines and
 * shows the two side buttons, and each Show clears the lines it does not use.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SubDialogWindowTests : Fresh
{
    [Fact]
    public void ShowsOneCenteredButtonOrTwoSideButtons()
    {
        SubDialogWindow w = Make<SubDialogWindow>();
        w.MessageLine1Top = Make<Text>("Top");
        w.MessageLine1Center = Make<Text>("Center");
        w.MessageLine2 = Make<Text>("Line2");
        w.CenterPositiveButtonObj = new GameObject("Ok");
        w.SidePositiveButtonObj = new GameObject("Yes");
        w.SideNegativeButtonObj = new GameObject("No");
        // After one step, the window is hidden before any Show.
        Engine.Step();
        Assert.False(w.gameObject.activeSelf);

        w.Show("only", null);
        Assert.True(w.gameObject.activeSelf);
        Assert.Equal(("", "only", ""), (w.MessageLine1Top.text, w.MessageLine1Center.text, w.MessageLine2.text));
        Assert.Equal((true, false, false), (w.CenterPositiveButtonObj.activeSelf, w.SidePositiveButtonObj.activeSelf, w.SideNegativeButtonObj.activeSelf));

        w.Show("top", "second", true);
        Assert.Equal(("top", "", "second"), (w.MessageLine1Top.text, w.MessageLine1Center.text, w.MessageLine2.text));
        Assert.Equal((false, true, true), (w.CenterPositiveButtonObj.activeSelf, w.SidePositiveButtonObj.activeSelf, w.SideNegativeButtonObj.activeSelf));
    }
}
