/// <summary>
/// Two orientation values, where PORTRAIT is the default zero value.
/// </summary>
public enum Orient
{
    PORTRAIT,
    LANDSCAPE
}
