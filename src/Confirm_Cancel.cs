/// <summary>
/// Sound helper that plays the "Confirm_Cancel" clip; see Blaster.
/// </summary>
public class Confirm_Cancel : Blaster
{
}
