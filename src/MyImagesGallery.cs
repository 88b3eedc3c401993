using System.IO;
using DLC;
using UnityEngine;

/// <summary>
/// The My Images gallery panel. The platform's picker leaves the chosen picture at
/// ChosenImagePath and sends IsImageFromGalleryChosen("true") to PackageSelectorBuilder; the
/// picture then becomes the next "index.jpg" of the My Images folder.
/// </summary>
public class MyImagesGallery : MonoBehaviour
{
    public static MyImagesGallery Instance;

    [SerializeField]
    private GameObject galleryPanel;

    public bool isGalleryPanelShown;

    public static string Folder
    {
        get { return FileUtils.CombinePath(Location.Local, Content.MY_IMAGES); }
    }

    public static string ChosenImagePath
    {
        get { return FileUtils.CombinePath(Location.Local, "gallery_chosen.jpg"); }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Builds Content.MyImages from the pictures 1.jpg, 2.jpg... of the My Images folder.
    /// </summary>
    public static void CreateMyImagesPackage()
    {
        var set = new PictureSet(Content.MY_IMAGES, PictureSetType.MY_IMAGES);
        for (int index = 1; File.Exists(FileUtils.CombinePath(Folder, index + ".jpg")); index++)
        {
            var picture = new Picture(Content.MY_IMAGES, index);
            picture.IsStrictlyFree = true;
            set.AddPicture(picture);
        }
        set.UpdatePicturesAvailability();
        Content.MyImages = set;
    }

    public void ShowGalleryPanel()
    {
        galleryPanel.SetActive(true);
        isGalleryPanelShown = true;
    }

    public void CloseGalleryPanel()
    {
        galleryPanel.SetActive(false);
        isGalleryPanelShown = false;
    }

    public void IsImageFromGalleryChosen()
    {
        if (!File.Exists(ChosenImagePath))
        {
            return;
        }
        int index = Content.MyImages.Size + 1;
        string path = FileUtils.CombinePath(Folder, index + ".jpg");
        Directory.CreateDirectory(Folder);
        File.Copy(ChosenImagePath, path, true);
        File.Delete(ChosenImagePath);
        if (isGalleryPanelShown)
        {
            CloseGalleryPanel();
        }
        PackageSelectorBuilder.sharedInstance.addImageToMyImagesPackage(index, path);
    }
}
