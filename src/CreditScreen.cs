/// <summary>
/// Credits screen: back only.
/// </summary>
public class CreditScreen : BackScreen
{
} // class CreditScreen
