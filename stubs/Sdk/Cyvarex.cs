/*
 * Stands in for the Cyvarex analytics SDK: prints each tag, event and view instead of sending it.
 */
using UnityEngine;

public static class Cyvarex
{
    public static void setTags(string tag1, string tag2, string tag3)
    {
        Debug.Log("Cyvarex tags " + tag1 + " " + tag2 + " " + tag3);
    }

    public static void trackEvent(string name, long value, string category, string label)
    {
        Debug.Log("Cyvarex event " + name + " " + value + " " + category + " " + label);
    }

    public static void trackView(string view)
    {
        Debug.Log("Cyvarex view " + view);
    }
}
