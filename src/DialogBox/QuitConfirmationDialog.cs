/*
 * Asks the player whether to quit the game, using a fixed message. On Yes it sets the back-button
 * state to the exit state, shows an interstitial and starts a coroutine that loads the previous
 * scene. On No it sets the state that lets the quit dialog be opened again, then hides the dialog.
 */
using UnityEngine;

namespace DialogBox
{
    public class QuitConfirmationDialog : YesNoDialogBoxBehaviour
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
                // The "\n" splits the question and the note about saved progress across two lines.
                return ("Do you really want to quit game? \n Your progress will be saved.");
            }
        }

        private void Awake()
        {
            _dialogBox = gameObject.GetComponent<YesNoDialogBoxBehaviour>();
        }

        private void OnEnable()
        {
            _HideDialog += HideDialog;
            _NoButtonClicked = NoButtonClicked;
            
        }
        
        private void OnDisable()
        {
            _HideDialog -= HideDialog;
            _NoButtonClicked = null;
        }

        private void Start()
        {
			// The dialog shows itself as soon as it starts; YesButton and NoButton need Init to
			// have run on the base class before this point.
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
            // The state is set before the scene load starts, so it is already in place when the
            // previous scene loads.
            BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.EXIT_FROM_PACKAGE);
            InterstitialUpdater.ShowInterstitial();
            StartCoroutine(GoHomeHelper.LoadPreviousScene());
		}

		public void NoButtonClicked()
		{
			NoButtonClicked(null);
		}

		public void NoButtonClicked(GameObject sender)
		{
            // The state is reset before the dialog hides, so the back button can open this dialog
            // again.
            BackButtonHelper.CurrentState = BackButtonHelper.BACK_BUTTON_STATE.OPEN_QUIT_DIALOG;
            HideDialog();
		}
    }
}
