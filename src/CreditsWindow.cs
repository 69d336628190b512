/*
 * Scrolls a credits list upward at a fixed speed, jumps it back to startY once it passes endY, and
 * pauses while the user drags it.
 */
using UnityEngine;

public class CreditsWindow : MonoBehaviour {

    public GameObject myGameObject;
    public RectTransform contentTransform;
    public float startY;
    public float endY;
    public float speed;
    private bool isDragging;

    void Start () {

    }
	
    public void Activate()
    {
        // Resetting here and in OnEnable makes each showing start from startY.
        contentTransform.anchoredPosition = new Vector2(0, startY);
        myGameObject.SetActive(true);
    }

    void OnEnable()
    {
        contentTransform.anchoredPosition = new Vector2(0, startY);
    }

    public void CloseButton_Click()
    {
        MenuScene.Instance.HideDialog();
    }

	public void Deactivate()
    {
        myGameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (isDragging)
            return;

        // speed is in anchored units per second; with speed 40 the content rises 40 units each
        // second until it reaches endY and wraps.
        Vector2 v = new Vector2(0, speed * Time.deltaTime);
        contentTransform.anchoredPosition += v;

        if (contentTransform.anchoredPosition.y >= endY)
            contentTransform.anchoredPosition = new Vector2(0, startY);
    }

    public void DragStarted()
    {
        isDragging = true;
    }

    public void DragEnded()
    {
        isDragging = false;
    }
}
