using DLC;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Opens a picture set in the menu through UIManager's own page path; it has no view of its
	/// own, so showing it again after the screen over it is popped reopens the set.
	/// </summary>
	public class PlayPackageViewController : ViewControllerBase
	{
		private PictureSet _pictureSet;

		public PlayPackageViewController(PictureSet pictureSet) :
			base(typeof(PlayPackageViewController))
		{
			_pictureSet = pictureSet;
		}

		public override void ShowView()
		{
			UIManager.Instance.PackageWasClicked(_pictureSet.Alias, false);
		}
	}
}
