/*
 * Shows a modal offer with a picture, localized title and description, and two ways to take it:
 * watch a rewarded video or pay the given cost in the currency named by paymentID. Opening the
 * view pauses gameplay and sets Result to Active. Each button path writes a final Result and
 * closes the view, which resumes gameplay. Callers read Result after the view closes to learn
 * which path the player took. OnInitialize must run before Show, because Show writes to the
 * controls that OnInitialize looks up.
 */
using Game.Gameplay;
using Game.Marketing;
using Game.Settings;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Game.GUI
{
    public class OfferView : View
    {
        /// <summary>
        /// Outcome of the current offer. It is None until the first open and Active while the view
        /// is shown. Once a button or the ad callback closes the view, it holds one of the other
        /// three values.
        /// </summary>
        public enum EResultType
        {
            None,
            Active,
            Canceled,
            FinishedAdd,
            FinishedBought,
        }

        private Button          m_ButtonPlayAd;
        private HUDBuyButton    m_ButtonBuy;
        private Button          m_ButtonCancel;
        private Text            m_Text;
        private LocalizedText   m_TextHeader;
        private Image           m_Image;

        public EResultType Result { get; private set; }

        public void Show(Sprite icon, int headerID, string text, string paymentID, int cost, bool canBuy)
        {
            // The payment item's settings only supply the currency icon for the buy button; the
            // cost shown comes from the argument.
            var settings        = SettingsManager.GetSettings<ItemSettings>(paymentID);
            m_Image.sprite      = icon;
            m_Text.text         = text;
            m_TextHeader.TextID = headerID;

            m_ButtonBuy.Icon            = settings.Icon;
            m_ButtonBuy.Text            = cost.ToString();
            // The buy click handler makes no check of its own, so this flag is the only thing that
            // keeps an unaffordable offer from being bought.
            m_ButtonBuy.Interactable    = canBuy;

            // Ad availability is read once per Show. If a video becomes ready while the view is
            // open, the button stays disabled until Show is called again.
            var available               = AdsManager.IsRewardedVideoAvailable();
            m_ButtonPlayAd.interactable = available;

            // The "ImageDisabled" child on the ad button is shown exactly when no video is
            // available, and hidden otherwise.
            var icn = m_ButtonPlayAd.GetComponentInChildren<Image>("ImageDisabled", true);
            icn.gameObject.SetActive(!available);
            Show();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_ButtonPlayAd   = this.GetComponentInChildren<Button>("ButtonPlayAd");
            m_ButtonBuy      = this.GetComponentInChildren<HUDBuyButton>();
            m_ButtonCancel   = this.GetComponentInChildren<Button>("ButtonCancel");
            m_Image          = this.GetComponentInChildren<Image>("ImageBoost");
            m_Text           = this.GetComponentInChildren<Text>("TextDescription");
            m_TextHeader     = this.GetComponentInChildren<LocalizedText>("TextTitle");
            m_ButtonPlayAd.onClick.AddListener(OnButtonStartAdClicked);
            m_ButtonBuy.ButtonClicked        += OnButtonBuyClicked;
            m_ButtonCancel.onClick.AddListener(OnButtonExitAdClicked);
            Result                           =  EResultType.None;
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            if (m_ButtonCancel != null)
            {
                m_ButtonCancel.onClick.RemoveAllListeners();
            }

            if (m_ButtonPlayAd != null)
            {
                m_ButtonPlayAd.onClick.RemoveAllListeners();
            }

            if (m_ButtonBuy != null)
            {
                m_ButtonBuy.ButtonClicked -= OnButtonBuyClicked;
            }
        }

        protected override void OnOpen()
        {
            // Gameplay stays paused for as long as the offer is open; OnClose undoes this.
            Frontend.GameplayDirector.Pause(true);
            base.OnOpen();
            Result = EResultType.Active;
        }

        protected override void OnClose()
        {
            Frontend.GameplayDirector.Pause(false);
            base.OnClose();
        }

        private void OnButtonStartAdClicked()
        {
            // Result is not set here; it is written only when the ads callback reports back, and
            // the view stays open until then.
            AdsManager.ShowRewardedVideo(OnVideoRewardCompleted);
        }

        private void OnButtonBuyClicked(HUDButtonControl button)
        {
            Result = EResultType.FinishedBought;
            Close();
        }

        private void OnButtonExitAdClicked()
        {
            Result = EResultType.Canceled;
            Close();
        }

        private void OnVideoRewardCompleted(ShowResult result)
        {
            // Only a fully watched video counts as taking the offer. Any other playback result is
            // treated the same as pressing cancel.
            Result = result == ShowResult.Finished ? EResultType.FinishedAdd : EResultType.Canceled;
            Close();
        }
    }
}
