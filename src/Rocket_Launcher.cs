/// <summary>
/// Sound helper that plays the "Rocket_Launcher" clip; see Blaster.
/// </summary>
public class Rocket_Launcher : Blaster
{
}
