/*
 * Holds inspector references to a vocalist Animator and DahanObj.
 */
using UnityEngine;

public class VocalistRefrenceScript : MonoBehaviour
{
    public Animator MyVocalist;
    public GameObject DahanObj;
}
