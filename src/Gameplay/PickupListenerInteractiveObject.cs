/*
 * Fires this object's interaction remotely whenever the player picks up the inventory item whose
 * ID matches ActivationItemID. The message sender is passed as the agent, and RemoteInteraction
 * skips CanInteract, so blockers and finished state are not checked.
 */
using Game.Settings;

namespace Game.Gameplay
{
    public class PickupListenerInteractiveObject : InteractiveObject
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();

            Messages.Subscribe(Message.MessageID.Player.InventoryItemTaken, this, OnInventoryItemCollected);
        }

        protected override void OnDeinitialized()
        {
            base.OnDeinitialized();

            Messages.Unsubscribe(Message.MessageID.Player.InventoryItemTaken, this, OnInventoryItemCollected);
        }

        private void OnInventoryItemCollected(object sender, object data)
        {
            var itemSettings = data as InventoryItemSettings;
            if (itemSettings.ID != ActivationItemID)
            {
                return;
            }

            RemoteInteraction(sender as Agent);
        }
    }
}
