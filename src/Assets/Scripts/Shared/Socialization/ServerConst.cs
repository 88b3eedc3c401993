/*
 * Builds every server endpoint URL as a string, from a base address plus a device identifier and
 * query parameters. The identifier is an MD5 hash of the device's unique identifier, computed once
 * and cached. Game and profile state is read from GameState, Content, Statistics and
 * FacebookManager at the moment a property is read. The plain URL fields are fixed when the type
 * initializes. The getter properties rebuild their string on every access.
 */
using System;
using BestHTTP;
using DLC;
using MiniJSON;
using Server;
using UnityEngine;

namespace Assets.Scripts.Shared.Socialization
{
    public static class ServerConst
    {
        public static string SERVER_URL
        {
            get
            {
                // Chooses the base address by isTestServer. The static fields below read it only
                // once, during type initialization.
                if (isTestServer) return "http://203.0.113.10:8092/puzzle";
                else return "http://203.0.113.10:8092";
            }
        }
        /// <summary>
        /// Declared before the URL fields, so its initializer runs first and they see true when
        /// they capture SERVER_URL.
        /// </summary>
        private static bool isTestServer = true;
        /// <summary>
        /// These four are evaluated once. Changing isTestServer afterwards does not affect them,
        /// only the getter-based URLs.
        /// </summary>
        public static string REGISTER_USER_URL = SERVER_URL + "/profile/login/";
        public static string UPDATE_USER_URL = SERVER_URL + "/profile/save/";
        public static string SAVE_USER_SCORE_URL = SERVER_URL + "/highscore/score/";
        public static string GET_RECORD_TABLE_URL = SERVER_URL + "/highscore/result/";

        private static string _iserID = string.Empty;

        public static string HARDWARE_ID
        {
            get
            {
                return GetUniqueUserID_MD5Hash();
            }
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", and lowercasing turns it into "true" or "false".
        /// For example, id "42" and true give "?image=42&amp;like=true".
        /// </summary>
        public static string LIKE_DISLIKE_URL(string id, bool likeImage)
        {
            return SERVER_URL + "/likeImage/like/" + HARDWARE_ID + "?image=" + id + "&like=" + likeImage.ToString().ToLower();
        }

        public static string CONTENT_URL {
            get { return SERVER_URL + "/feedback/" + HARDWARE_ID; }
        }

        public static string REGISTER_USER_REQUEST
        {
            get { return REGISTER_USER_URL + GetUniqueUserID_MD5Hash(); }
        }

        public static string REGUSTER_PURCHASE_URL(string purchaseId)
        {
            return SERVER_URL + "/purchaseHistoryApi/register/" + HARDWARE_ID + "?purchase=" + purchaseId ;
        }
        
        public static string INFO_DEVICE
        {
            get
            {
               return SERVER_URL + "/deviceApi/save/" + HARDWARE_ID + "?platform=" + WWW.EscapeURL(Application.platform.ToString()) + "&model=" +
                    WWW.EscapeURL(SystemInfo.deviceModel);
            }
        }

        public static string TRACK_GAME_URL(string PackageAlias, int ImagePosition,
            bool isNewGameStarted)
        {
            // Concatenating a bool writes "True" or "False" with a capital letter, unlike
            // LIKE_DISLIKE_URL.
            return SERVER_URL + "/gameHistoryApi/"
                   + HARDWARE_ID + "?package=" + PackageAlias + "&image=" + ImagePosition
                   + "&game=" + isNewGameStarted;
        }
        public static string USER_SHIPPING_DATA_URL
        {
            get
            {
                return SERVER_URL + "/purchaseHistoryApi/show/" + HARDWARE_ID;
            }
        }

        public static string SAVE_USER_SCORE_REQUEST
        {
            get
            {
                // Sends the statistics game duration as the score and always marks the request as
                // not generated.
                return GetCustomSaveScoreRequest(GetUniqueUserID_MD5Hash(),
                    Assets.Scripts.Shared.Statistics.Statistics.GetGameDuration(),
                    Content.LastUsed.PictureName,
                    GameState.Mode,
                    GameState.GetRotation(),
                    false);
            }
        }

        /// <summary>
        /// With id "abc", score 120, image "cat", level 2 and rotation true, this returns
        /// SAVE_USER_SCORE_URL +
        /// "abc?score=120&amp;image=cat&amp;level=2&amp;rotataion=True&amp;generated=false".
        /// </summary>
        public static string GetCustomSaveScoreRequest(string id, int score, string image, int level, bool rotation, bool generated) {
            return SAVE_USER_SCORE_URL + id
                + "?score=" + score
                + "&image=" + image
                + "&level=" + level
                +"&rotataion=" + rotation 
                + "&generated=" + (generated ? "true" : "false");
        }

        public static string GET_RECORD_TABLE_REQUEST
        {
            get
            {
                return GET_RECORD_TABLE_URL + GetUniqueUserID_MD5Hash()
                    + "?&image=" + Content.LastUsed.PictureName 
                    + "&level=" + GameState.Mode +
                    "&rotataion=" + GameState.GetRotation(); 
            } 
        }
        
        public static string REGISTER_FACEBOOK_USER_REQUEST
        {
            get
            {
                // Appends the parts in a fixed order after "?". The name comes first and is the
                // only parameter without a leading "&". Each appender skips empty values, so
                // absent profile fields are left out of the query.
                var result = new System.Text.StringBuilder();
                result.Append(UPDATE_USER_URL + GetUniqueUserID_MD5Hash() + "?");
                appendUserName(ref result);
                appendLanguage(ref result);
                appendPhotoLink(ref result);
                appendUserID(ref result);
                appendEmail(ref result);
                return result.ToString();
            }
        }

        private static void appendUserName(ref System.Text.StringBuilder sb) {
            var name = FacebookManager.Instance.getUsetInfo().UserName;
            if(!string.IsNullOrEmpty(name)) {
                sb.Append("name=");
                sb.Append(WWW.EscapeURL(name));
            }
        }
        private static void appendPhotoLink(ref System.Text.StringBuilder sb) {
            var link = FacebookManager.Instance.getUsetInfo().ExternalAvatar;
            if (!string.IsNullOrEmpty(link)) {
                sb.Append("&photoLink=");
                sb.Append(WWW.EscapeURL(link));
            }
        }
        private static void appendUserID(ref System.Text.StringBuilder sb) {
            var userID = FacebookManager.GetPlayerID;
            if (!string.IsNullOrEmpty(userID)) {
                sb.Append("&fbId=");
                sb.Append(userID);
                
            }
        }
        private static void appendLanguage(ref System.Text.StringBuilder sb) {
            var language = Ixveria.language;
            if (!string.IsNullOrEmpty(language)) {
                sb.Append("&language=");
                sb.Append(language);
            }
        }
        private static void appendEmail(ref System.Text.StringBuilder sb )
        {
            var email = FacebookManager.Instance.getUsetInfo().Email;
            if (!string.IsNullOrEmpty(email)) {
                sb.Append("&email=");
                sb.Append(WWW.EscapeURL(email));
            }
        }

        /// <summary>
        /// Hashes lazily on first use and caches the result in _iserID. All ID-bearing URLs share
        /// this single value.
        /// </summary>
        public static string GetUniqueUserID_MD5Hash()
        {
            if (string.IsNullOrEmpty(_iserID))
            {
                _iserID = BestHTTP.Extensions.Extensions.CalculateMD5Hash(SystemInfo.deviceUniqueIdentifier);
            }
            return _iserID;
        }

        public static string GET_AMOUNT_AND_PIGGY_BALANCE {
            get { return SERVER_URL + "/bank/total/" + ServerConst.HARDWARE_ID;  }
        }
        public static string SET_AMOUNT(string amount, string piggyBalance) {
            // Both values are inserted as given, so callers pass them already formatted as
            // strings.
            return SERVER_URL + "/bank/sync/" + ServerConst.HARDWARE_ID + "?money=" + amount + "&piggy=" + piggyBalance;
        }
    }
}
