using UnityEngine;

namespace Game.UI.SocialNetworks
{
    /// <summary>
    /// Shares a picture by mail. This device has no mail account, so nothing is sent and the
    /// caller shows its "no mail account" popup.
    /// </summary>
    public static class EmailSender
    {
        public static bool SharedEmail(string subject, string message, string imagePath)
        {
            Debug.Log("EmailSender: no mail account, \"" + subject + "\" with " + imagePath + " not sent");
            return false;
        }
    }
}
