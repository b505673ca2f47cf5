/// <summary>
/// Sound helper that plays the "Metal_Impact" clip; see Blaster.
/// </summary>
public class Metal_Impact : Blaster
{
}
