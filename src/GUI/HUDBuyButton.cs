namespace Game.GUI
{
    /// <summary>
    /// The button that pays for an offer with the price's item and count.
    /// </summary>
    public class HUDBuyButton : HUDButtonControl
    {
    }
}
