/*
 * Checks that MessageBox queues messages: a Show made while one is open waits, closing the first
 * runs its callback and shows the second without hiding the box, and closing the last hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using VelmeRel;
using Xunit;

public class MessageBoxTests : Fresh
{
    [Fact]
    public void ASecondMessageWaitsUntilTheFirstIsClosed()
    {
        MessageBox box = Make<MessageBox>();
        box.myGameObject = box.gameObject;
        box.messageText = new GameObject("Text").AddComponent<Text>();
        box.questionLayout = new GameObject("Question");
        box.messageLayout = new GameObject("Message");
        // Starts inactive, so the activeSelf checks below come only from Show and OKButton_Click.
        box.gameObject.SetActive(false);
        bool firstDone = false;

        box.Show("first", () => firstDone = true);
        box.Show("second");
        Assert.Equal("first", box.messageText.text);

        box.OKButton_Click();
        Assert.True(firstDone);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("second", box.messageText.text);

        box.OKButton_Click();
        Assert.False(box.gameObject.activeSelf);
    }
}
