/// <summary>
/// The panel of classic-race-only HUD pieces; it is shown and hidden as a whole.
/// </summary>
public class ClassicRaceHUD : BaseHUD
{
}
