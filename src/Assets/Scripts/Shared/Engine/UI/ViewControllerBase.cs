using System;
using UnityEngine;

namespace Assets.Scripts.Shared.Engine.UI
{
	/// <summary>
	/// Controller of one screen. The subclass adds its view under m_uiRoot in its constructor;
	/// NavigationController runs the hooks. A controller without a view only runs its hooks.
	/// </summary>
	public abstract class ViewControllerBase
	{
		protected GameObject viewObject;
		protected UIRoot m_uiRoot;

		protected ViewControllerBase(Type controllerType)
		{
			m_uiRoot = UnityEngine.Object.FindObjectOfType(typeof(UIRoot)) as UIRoot;
		}

		internal bool HasView
		{
			get { return viewObject != null; }
		}

		public virtual void OnViewCreation()
		{
		}

		public virtual void OnViewConstructed()
		{
		}

		public virtual void PrepareViewBeforeShow()
		{
		}

		public virtual void ShowView()
		{
			if (viewObject != null)
			{
				viewObject.SetActive(true);
			}
		}

		public virtual void PrepareViewBeforeHide()
		{
		}

		public virtual void HideView()
		{
			if (viewObject != null)
			{
				viewObject.SetActive(false);
			}
		}

		public virtual void HandleBackAction()
		{
		}

		public virtual void DisposeView()
		{
			if (viewObject != null)
			{
				UnityEngine.Object.Destroy(viewObject);
			}
		}
	}
}
