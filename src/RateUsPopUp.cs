/// <summary>
/// The rate-us popup that the menu opens; its button closes it.
/// </summary>
public class RateUsPopUp : BasePopUp
{
}
