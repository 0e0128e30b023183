/// <summary>
/// Credits screen: back only.
/// </summary>
public class CreditScreen : UIScreen
{
	protected override void OnDestroy()
	{
		m_AndroidCallback -= BackOnClick;
		base.OnDestroy();
	}

	protected override void Awake()
	{
		base.Awake();

		m_AndroidCallback += BackOnClick;
	}

	public void Button_Back_OnClick()
	{
		ApplicationManager.Instance.LoadPreviousScreen();
		PlayButtonSfx();
	}

	public void BackOnClick()
	{
		Button_Back_OnClick();
	}
} // class CreditScreen
