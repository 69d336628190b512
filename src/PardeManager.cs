/*
 * Drives a curtain animator through its Close bool and tracks a State that only PardeIsClosed and
 * PardeIsOpen update; the open and close calls leave it alone.
 */
using UnityEngine;

public class PardeManager : MonoBehaviour
{
    #region Refrence
    private static PardeManager _refrence = null;


    public static PardeManager Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion

    public PardeState State;

    void Awake()
    {
        _refrence = this;
    }

    public Animator MyAnimator;

    void Start()
    {
    }

    void Update()
    {
    }

    public void PardeIsClosed()
    {
        State = PardeState.Close;
    }

    public void PardeIsOpen()
    {
        State = PardeState.Open;
    }

    public void CloseParde(float s = 1.0f)
    {
        {
            // The speed stays on the animator for later states, e.g. 2 plays twice as fast until
            // it is changed.
            MyAnimator.speed = s;
            MyAnimator.SetBool("Close", true);
        }
    }

    public void OpenParde(float s = 1.0f)
    {
        {
            MyAnimator.speed = s;
            MyAnimator.SetBool("Close", false);
        }
    }



}
