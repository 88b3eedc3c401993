using System.Collections.Generic;

namespace Assets.Scripts.Shared.Engine.UI
{
	/// <summary>
	/// Stack of screens over the scene. A screen pushed as a popup leaves the screens under it
	/// visible; a full screen hides them until it is popped. The root is the scene itself, so
	/// PopToRootController empties the stack.
	/// </summary>
	public static class NavigationController
	{
		private static readonly List<ViewControllerBase> _stack = new List<ViewControllerBase>();
		private static readonly HashSet<ViewControllerBase> _popUps = new HashSet<ViewControllerBase>();

		public static void PushViewController(ViewControllerBase controller)
		{
			for (int i = FirstVisible(); i >= 0 && i < _stack.Count; i++)
			{
				Hide(_stack[i]);
			}
			Push(controller, false);
		}

		public static void PushViewControllerPopUp(ViewControllerBase controller)
		{
			Push(controller, true);
		}

		public static void PushViewControllerToRoot(ViewControllerBase controller)
		{
			PopToRootController();
			Push(controller, false);
		}

		public static void PopViewController()
		{
			if (_stack.Count == 0)
			{
				return;
			}
			ViewControllerBase controller = _stack[_stack.Count - 1];
			bool popUp = _popUps.Remove(controller);
			_stack.RemoveAt(_stack.Count - 1);
			Hide(controller);
			controller.DisposeView();

			// A full screen uncovers what it hid when it was pushed.
			if (!popUp)
			{
				for (int i = FirstVisible(); i >= 0 && i < _stack.Count; i++)
				{
					Show(_stack[i]);
				}
			}
		}

		public static void PopToRootController()
		{
			List<ViewControllerBase> controllers = new List<ViewControllerBase>(_stack);
			int first = FirstVisible();
			_stack.Clear();
			_popUps.Clear();
			for (int i = controllers.Count - 1; i >= 0; i--)
			{
				if (i >= first)
				{
					Hide(controllers[i]);
				}
				controllers[i].DisposeView();
			}
		}

		/// <summary>
		/// The device back button goes to the top screen when it has a view. Returns false when
		/// no such screen is open, so the caller handles back itself.
		/// </summary>
		public static bool HandleBackAction()
		{
			if (_stack.Count == 0 || !_stack[_stack.Count - 1].HasView)
			{
				return false;
			}
			_stack[_stack.Count - 1].HandleBackAction();
			return true;
		}

		private static void Push(ViewControllerBase controller, bool popUp)
		{
			_stack.Add(controller);
			if (popUp)
			{
				_popUps.Add(controller);
			}
			controller.OnViewCreation();
			controller.OnViewConstructed();
			Show(controller);
		}

		/// <summary>
		/// Index of the lowest visible screen: the top one down to the first full screen.
		/// </summary>
		private static int FirstVisible()
		{
			int i = _stack.Count - 1;
			while (i > 0 && _popUps.Contains(_stack[i]))
			{
				i--;
			}
			return i;
		}

		private static void Show(ViewControllerBase controller)
		{
			controller.PrepareViewBeforeShow();
			controller.ShowView();
		}

		private static void Hide(ViewControllerBase controller)
		{
			controller.PrepareViewBeforeHide();
			controller.HideView();
		}
	}
}
