using System;
using UnityEngine;

namespace DialogBox
{
	/// <summary>
	/// Base of the menu's dialogs: a text label over the menu. Showing sets the back button to close
	/// the box; hiding destroys the dialog.
	/// </summary>
	public class DialogBoxBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Hides the enabled dialogs; UIManager raises it when a purchase is confirmed or ends.
		/// </summary>
		public static Action _HideDialog;
		/// <summary>
		/// The enabled dialog's No answer; UIManager raises it when a purchase is cancelled.
		/// </summary>
		public static Action _NoButtonClicked;

		private UILabel _text;
		private bool _shown;

		public string Content
		{
			get { return _text.text; }
			set { _text.text = value; }
		}

		public void Initialize(UILabel text)
		{
			_text = text;
		}

		public void ShowDialog()
		{
			// A dialog's view is updated from Start and again when its details are set; the
			// back-button state is saved only the first time, for the answers to restore it.
			if (!_shown)
			{
				_shown = true;
				BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.CLOSE_UI_BOX);
			}
		}

		public void HideDialog()
		{
			// Gives back the saved state unless an answer has already set another.
			if (_shown && BackButtonHelper.CurrentState == BackButtonHelper.BACK_BUTTON_STATE.CLOSE_UI_BOX)
			{
				BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
			}
			Destroy(gameObject);
		}
	}
}
