/*
 * Builds a question popup from a prefab, fills in its title and message, and forwards its three
 * buttons to public events. Buttons are wired only while the view is shown and unwired before it
 * hides. The popup never closes itself; subscribers must pop it or act on the choice.
 */
using System;
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Question popup; each button raises its event and the subscribers decide what follows.
	/// Back acts as the close button.
	/// </summary>
	public class PopUpYesNoViewController : ViewControllerBase
	{
		public event Action onYesClick;
		public event Action onNoClick;
		public event Action onExitClick;

		private PopUpYesNoView _view;

		public PopUpYesNoViewController(string title, string message) :
			base(typeof(PopUpYesNoViewController))
		{
			// The prefab is instantiated under the UI root as soon as the controller is
			// constructed, before it is pushed.
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, Resources.Load("Prefabs/PopUpYesNoView") as GameObject);
			_view = viewObject.GetComponent<PopUpYesNoView>();
			_view.labelTitle.text = title;
			_view.labelMessage.text = message;
		}

		public override void HandleBackAction()
		{
			// The back action passes a null sender, which OnExitClick ignores, so back behaves
			// exactly like the exit button.
			OnExitClick(null);
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			// Assigning onClick replaces any earlier handler, so showing the view repeatedly never
			// stacks callbacks.
			UIEventListener.Get(_view.btnYes).onClick = OnYesClick;
			UIEventListener.Get(_view.btnNo).onClick = OnNoClick;
			UIEventListener.Get(_view.btnExit).onClick = OnExitClick;
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			// Clearing the handlers stops a hidden view from raising events.
			UIEventListener.Get(_view.btnYes).onClick = null;
			UIEventListener.Get(_view.btnNo).onClick = null;
			UIEventListener.Get(_view.btnExit).onClick = null;
		}

		private void OnYesClick(GameObject sender)
		{
			// With no subscriber, a click does nothing.
			if (onYesClick != null)
			{
				onYesClick();
			}
		}

		private void OnNoClick(GameObject sender)
		{
			if (onNoClick != null)
			{
				onNoClick();
			}
		}

		private void OnExitClick(GameObject sender)
		{
			if (onExitClick != null)
			{
				onExitClick();
			}
		}
	}
}
