using DLC;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Opens the My Images set in the menu through UIManager's own page path; no view of its own.
	/// </summary>
	public class MyImagesPlayPackageViewController : ViewControllerBase
	{
		public MyImagesPlayPackageViewController() :
			base(typeof(MyImagesPlayPackageViewController))
		{
		}

		public override void ShowView()
		{
			UIManager.Instance.PackageWasClicked(Content.MyImages.Alias, false);
		}
	}
}
