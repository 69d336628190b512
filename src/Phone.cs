/// <summary>
/// While active, this window sets MiniShopScript's phone state to PageI and closes itself on any
/// phone button click. On deactivation it unsubscribes and resets the state to None.
/// </summary>
public class Phone : VelmeRel.WindowBase
{
	protected override void Activated()
	{
		base.Activated();
		MiniShopScript.Instance.CurrentPhone = PhoneState.PageI;
		MiniShopScript.OnPhoneButtonClickEvent += MiniShopScript_OnPhoneButtonClickEvent;
	}

	protected override void Deactivated()
	{
		MiniShopScript.OnPhoneButtonClickEvent -= MiniShopScript_OnPhoneButtonClickEvent;
		MiniShopScript.Instance.CurrentPhone = PhoneState.None;
		base.Deactivated();
	}

	void MiniShopScript_OnPhoneButtonClickEvent(ButtonStyle style)
	{
		Deactivate();
	}
}
