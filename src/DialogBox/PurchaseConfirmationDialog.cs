/*
 * Shows a yes/no dialog that asks the player to confirm a purchase and passes the answer on to
 * UIManager. SetPurchaseDetails stores the product data and calls UpdateView, which copies Content
 * into the dialog box and shows it. Yes forwards the stored product id for confirmation, and No
 * reports a cancellation.
 */
using System.Text;
using DLC.Purchases;
using UnityEngine;

namespace DialogBox
{
    public class PurchaseConfirmationDialog : YesNoDialogBoxBehaviour
    {
        private YesNoDialogBoxBehaviour _dialogBox;
        private string _productID = string.Empty;
        private string _purchaseCost = string.Empty;
        private string _name = string.Empty;
        private string _description = string.Empty;

        /// <summary>
        /// Picks one of three messages: the own-images set has its own text, and otherwise the
        /// description appears in brackets only when it isn't empty. For name "Forest", an empty
        /// description and price "0.99" the result is "You are going to buy Forest for 0.99".
        /// _productID must not be null, because Equals is called on it.
        /// </summary>
        public string Content
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                
                if (_productID.Equals(GoodOldPuzzlesStore.SET_MYIMAGES.ItemId))
                    builder.AppendFormat("Unlock unlimited puzzles from your own images and photos for {0}", _purchaseCost);
                else if (string.IsNullOrEmpty(_description))
                    builder.AppendFormat("You are going to buy {0} for {1}", _name, _purchaseCost);
                else
                    builder.AppendFormat("You are going to buy {0} ({1}) for {2}", _name, _description, _purchaseCost);
                
                
                return builder.ToString();
            }
        }

        private void Awake()
        {
            _dialogBox = gameObject.GetComponent<YesNoDialogBoxBehaviour>();
        }

        /// <summary>
        /// Handlers are added here and removed in OnDisable, so a disabled dialog stops reacting to
        /// hide and No events.
        /// </summary>
        private void OnEnable()
        {
            _HideDialog += HideDialog;

            _NoButtonClicked += NoButtonClicked;
        }

        private void OnDisable()
        {
            _HideDialog -= HideDialog;

            _NoButtonClicked -= NoButtonClicked;
        }

        private void Start()
        {
            UpdateView();

            YesButton.SetCallback(YesButtonClicked);

            NoButton.SetCallback(NoButtonClicked);
        }

        public void UpdateView()
        {
            _dialogBox.Content = Content;
            ShowDialog();
        }

        /// <summary>
        /// Redraws and shows the dialog at once, so the text matches the latest details.
        /// </summary>
        public void SetPurchaseDetails(string productID, string name, string description, string price)
        {
            _productID = productID;
            _name = name;
            _description = description;
            _purchaseCost = price;
            UpdateView();
        }

        public void YesButtonClicked()
        {
            YesButtonClicked(null);
        }

        public void YesButtonClicked(GameObject sender)
        {
            // The back-button state is restored first, even when there is no product id to
            // confirm.
            BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;

            if (!string.IsNullOrEmpty(_productID))
            {
                UIManager.Instance.PurchaseConfirmed(_productID);
            }
        }

        public void NoButtonClicked()
        {
            NoButtonClicked(null);
        }

        public void NoButtonClicked(GameObject sender)
        {
            UIManager.Instance.PurchaseCancelled();            
        }
    }
}
