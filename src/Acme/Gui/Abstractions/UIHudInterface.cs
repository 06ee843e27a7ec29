namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// Reference size of the HUD canvas, in canvas units.
    /// </summary>
    public enum UIHudInterface
    {
        Width = 1920
    }
}
