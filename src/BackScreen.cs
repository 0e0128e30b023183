/// <summary>
/// A screen whose back button and the phone's back key return to the previous screen.
/// </summary>
public class BackScreen : UIScreen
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

	public virtual void Button_Back_OnClick()
	{
		ApplicationManager.Instance.LoadPreviousScreen();
		PlayButtonSfx();
	}

	public void BackOnClick()
	{
		Button_Back_OnClick();
	}
} // class BackScreen
