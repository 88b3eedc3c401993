using System;
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Message popup whose button runs the caller's action; the action decides whether the popup
	/// closes. Back acts as the button, and so does the overlay when closeByOverlay is set.
	/// </summary>
	public class PopUpOKViewViewController : ViewControllerBase
	{
		private PopUpOKView _view;
		private Action _onOk;
		private bool _closeByOverlay;

		public PopUpOKViewViewController(string title, string message, Action onOk) :
			this(title, message, onOk, null, false)
		{
		}

		public PopUpOKViewViewController(string title, string message, Action onOk, string buttonText, bool closeByOverlay) :
			base(typeof(PopUpOKViewViewController))
		{
			_onOk = onOk;
			_closeByOverlay = closeByOverlay;
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, Resources.Load("Prefabs/PopUpOKView") as GameObject);
			_view = viewObject.GetComponent<PopUpOKView>();
			_view.labelTitle.text = title;
			_view.labelMessage.text = message;
			// Without a caption the prefab's own button text stays.
			if (buttonText != null)
			{
				_view.labelButton.text = buttonText;
			}
		}

		public override void HandleBackAction()
		{
			_onOk();
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			UIEventListener.Get(_view.btnOk).onClick = OnOkClick;
			if (_closeByOverlay)
			{
				UIEventListener.Get(_view.btnOverlay).onClick = OnOkClick;
			}
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			UIEventListener.Get(_view.btnOk).onClick = null;
			UIEventListener.Get(_view.btnOverlay).onClick = null;
		}

		private void OnOkClick(GameObject sender)
		{
			_onOk();
		}
	}
}
