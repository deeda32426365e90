using System.Linq;
using Game.Localization;
using UnityEngine.UI;

namespace Game.GUI
{
    /// <summary>
    /// Lists the player's inventory, one line an item with its count.
    /// </summary>
    public class InventoryControl : HUDControl
    {
        private Text m_Text;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_Text = GetComponentInChildren<Text>(true);
        }

        protected override void OnShow()
        {
            base.OnShow();
            var items = Frontend.GameplayDirector.Player.Inventory.GroupBy(item => item.ID);
            m_Text.text = string.Join("\n", items.Select(group => "{0} x{1}".FormatWith(LocalizationManager.GetText(group.First().NameID), group.Count())));
        }
    }
}
