/*
 * Asks whether to continue the saved game or start a new one, with a fixed message. Both answers
 * restore the reserved back-button state and then call UIManager.StartGame: Yes passes false to
 * continue the saved game, and No passes true to start afresh. Clicking the overlay only hides the
 * dialog, so no game starts.
 */
using UnityEngine;

namespace DialogBox
{
    public class YesNoConfirmationDialog : YesNoDialogBoxBehaviour
    {
        private YesNoDialogBoxBehaviour _dialogBox;
        private int _imagesCount = 0;
        private string _productID = string.Empty;
        private string _purchaseCost = string.Empty;
        private string _name = string.Empty;
        

        public string Content
        {
            get
            {
                return ("Would you like to continue saved game or start a new one?");
            }
        }

        private void Awake()
        {
            _dialogBox = gameObject.GetComponent<YesNoDialogBoxBehaviour>();
        }

        private void OnEnable()
        {
            // Hide and No events reach this dialog only while it is enabled, because OnDisable
            // removes the same handlers.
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

		public void YesButtonClicked()
		{
			YesButtonClicked(null);
		}

		public void YesButtonClicked(GameObject sender)
		{
            // The reserved back-button state is restored before the game starts, in both answers.
            BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
            UIManager.Instance.StartGame(false);
		}

		public void NoButtonClicked()
		{
			NoButtonClicked(null);
		}

		public void NoButtonClicked(GameObject sender)
		{
            BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
            UIManager.Instance.StartGame(true);
		}
        
        /// <summary>
        /// Dismisses the dialog without starting or continuing a game.
        /// </summary>
        public void OnOverlayClicked(GameObject sender = null)
        {
            HideDialog();
        }
    }
}
