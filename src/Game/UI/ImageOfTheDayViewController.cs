using DLC;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Opens the image-of-the-day set in the menu through UIManager's own page path; no view of
	/// its own.
	/// </summary>
	public class ImageOfTheDayViewController : ViewControllerBase
	{
		public ImageOfTheDayViewController() :
			base(typeof(ImageOfTheDayViewController))
		{
		}

		public override void ShowView()
		{
			PictureSet set = Content.Instance.PictureSets.Find(item => item.IsImageOfTheDay);
			UIManager.Instance.PackageWasClicked(set.Alias, false);
		}
	}
}
