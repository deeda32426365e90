namespace Game.GUI
{
    /// <summary>
    /// The offer's buy button: it shows the price's item icon and count; a click only records the choice, and the vending machine takes the payment.
    /// </summary>
    public class HUDBuyButton : HUDButtonControl
    {
    }
}
