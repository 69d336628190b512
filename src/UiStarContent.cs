using UnityEngine;
using UnityEngine.UI;

public class UiStarContent : MonoBehaviour
{
    public RectTransform MyContent;

    public RectTransform ParentContent;

    public float V;

    public float dif;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	    Vector2 contentPos = MyContent.anchoredPosition;
	    contentPos.y = 1480 - (1480 - ParentContent.anchoredPosition.y)/V - dif;
	    MyContent.anchoredPosition = contentPos;
	}
}
