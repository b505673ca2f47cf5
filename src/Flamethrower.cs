/// <summary>
/// Sound helper that plays the "Flamethrower" clip; see Blaster.
/// </summary>
public class Flamethrower : Blaster
{
}
