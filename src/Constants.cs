/*
 * Collects app-wide settings in one static class. Fixed numbers and identifiers are compile-time
 * constants. User preferences read and write through SettingsManager. Localized UI strings call
 * LanguageManager.Instance.GetTextValue with a key on every read. Because the localized properties
 * are getters rather than cached fields, each read reflects the language LanguageManager holds at
 * that moment, and LanguageManager.Instance must be usable before any of them is read.
 * CENTER_VALUE, HALF_CENTER_VALUE and QUARTER_CENTER_VALUE choose among four constant sets by
 * asking ScreenSizeHelper about device class and screen shape on each read.
 */
using UnityEngine;
using SmartLocalization;

public static class Constants
{
	/// <summary>
	/// Stored through SettingsManager under the key user_nickname. Reading before anything was
	/// stored yields the default string.Empty, so an empty result means no nickname has been saved.
	/// </summary>
	public static string USER_NICKNAME
	{	
		get
		{
			return SettingsManager.GetString("user_nickname",string.Empty);
		}
		set
		{
			SettingsManager.SetString("user_nickname",value);
		}
	}
	
	public const int MIN_PACKAGE_PRICE = 2350;
	
	public const int HOURS_BETWEEN_IOTD_SHOWING = 24;
	
	public const int GAMES_BEFORE_IOTD_SHOWING = 5;
	
	/// <summary>
	/// Shares the unit of the other timing constants that use plain integers, so compare against it
	/// with values in the same unit.
	/// </summary>
	public const int TIME_FREE_SHOW_PREVIEW = 300; //5 min
	
	public const int TOTAL_NICKNAME_POPUP_COUNT_TO_SHOW = 5;
	
	public const string SYNCRONIZATION_JSON_NAME = "content.json";
	public const string SYNCRONIZATION_PERSONAL_CONTENT = "user_content";
	public const string SYNCRONIZATION_BONUS_KEY = "user_bonus";
	
	public const string REPORT_ISSUE_PASSWD = "REPORT_ISSUE_PASSWORD_PLACEHOLDER";
	
	public const string PREMIUM_ISSUE_EMAIL = "premium-support@mail.example";
	public const string ISSUE_EMAIL = "support@mail.example";
	
	/// <summary>
	/// Each localized property calls GetTextValue with a literal key. The key string, not the
	/// property name, is what the localization tables must contain. Renaming a property leaves
	/// lookups unchanged, while editing a key string needs a matching table entry.
	/// </summary>
	public static string BUNDLE_POPUP_KEY
	{
		get{
			return LanguageManager.Instance.GetTextValue("BUNDLE_POPUP_KEY");
		}
	}
	
	public static string DELETE_PICTURE_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("Delete_Picture_Title");
		}
	}
	
	public static string DELETE_PICTURE_MSG
	{
		get{
			return LanguageManager.Instance.GetTextValue("Delete_Picture_Msg");
		}
	}
	public static string PREMIUM_EMAIL_MESSAGE
	{
		get{
			return LanguageManager.Instance.GetTextValue("Premium_Email_Message_Key");
		}
	}
	
	public static string REPORT_ISSUE_MESSAGE
	{
		get{
			return LanguageManager.Instance.GetTextValue("REPORT_ISSUE_MESSAGE");
		}
	}
	
	public static string REPORT_ISSUE_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("REPORT_ISSUE_TITLE");
		}
	}
	
	public static string CONTINUE_GAME_TITLE_KEY
	{
		get{
			return LanguageManager.Instance.GetTextValue("CONTINUE_GAME_TITLE_KEY");
		}
	}
	
	public static string UPDATE_APP_MESSAGE
	{
		get{
			return LanguageManager.Instance.GetTextValue("UPDATE_APP_MESSAGE");
		}
	}
	
	public static string UPDATE_APP_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("UPDATE_APP_TITLE");
		}
	}
	
	/// <summary>
	/// The key read here is Update_Key, which does not follow the property name. Table edits must
	/// use that string.
	/// </summary>
	public static string UPDATE_APP_BUTTON_OK_LABEL
	{
		get{
			return LanguageManager.Instance.GetTextValue("Update_Key");
		}
	}
	
	public static string CONTINUE_GAME_MSG_KEY
	{
		get{
			return LanguageManager.Instance.GetTextValue("CONTINUE_GAME_MSG_KEY");
		}
	}
	
	public static string CONTINUE_BUTTON_NO_KEY
	{
		get{
			return LanguageManager.Instance.GetTextValue("CONTINUE_BUTTON_NO_KEY");
		}
	}
	
	public static string CONTINUE_BUTTON_YES_KEY
	{
		get{
			return LanguageManager.Instance.GetTextValue("CONTINUE_BUTTON_YES_KEY");
		}
	}
	
	public static string PURCHASE_FAILED_POPUP_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("PURCHASE_FAILED_POPUP_TITLE");
		}
	}
	
	public static string PURCHASE_FAILED_POPUP_MSG
	{
		get{
			return LanguageManager.Instance.GetTextValue("PURCHASE_FAILED_POPUP_MSG");
		}
	}
	
	/// <summary>
	/// Reads the key BundlePopUpPurchase, which differs from the property name and from
	/// BUNDLE_POPUP_KEY above.
	/// </summary>
	public static string PURCHASE_BUNDLE_POPUP_MSG
	{
		get{
			return LanguageManager.Instance.GetTextValue("BundlePopUpPurchase");
		}
	}
	
	public static string NO_INTERNET_CONNECTION_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("NO_INTERNET_CONNECTION_TITLE");
		}
	}
	
	public static string NO_INTERNET_CONNECTION_MSG
	{
		get{
			return LanguageManager.Instance.GetTextValue("NO_INTERNET_CONNECTION_MSG");
		}
	}
	public static string YOU_ARE_GOING_TO_BUY
	{
		get{
			return LanguageManager.Instance.GetTextValue("YOU_ARE_GOING_TO_BUY");
		}
	}
	
	public static string BUY_NO_ADS_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("BUY_NO_ADS_TITLE");
		}
	}
	
	public static string BUY_NO_ADS_MSG
	{
		get{
			return LanguageManager.Instance.GetTextValue("BUY_NO_ADS_MSG");
		}
	}
	
	public static string BUY_MY_IMAGES_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("BUY_MY_IMAGES_TITLE");
		}
	}
	
	public static string BUY_MY_IMAGES_MSG
	{
		get{
			return LanguageManager.Instance.GetTextValue("BUY_MY_IMAGES_MSG");
		}
	}
	
	public static string QUIT_GAME_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("QUIT_GAME_TITLE");
		}
	}
	
	public static string QUIT_GAME_MSG
	{
		get{
			return LanguageManager.Instance.GetTextValue("QUIT_GAME_MSG");
		}
	}
	
	//golden puzzle
	public static string OUT_OF_GOLDEN_PUZZLE_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("OUT_OF_GOLDEN_PUZZLE_TITLE");
		}
	}
	
	public static string OUT_OF_GOLDEN_PUZZLE_MSG
	{
		get{
			return LanguageManager.Instance.GetTextValue("OUT_OF_GOLDEN_PUZZLE_MSG");
		}
	}
	//end golden puzzle
	public const int MAX_MAGNET_SLIDER_STEPS = 20;
	public const string EMBEDED_PACKAGE="JuicyFruits";
	
	public static string MESSAGE_SUCCESSFULLY_SYNC_PACKAGES
	{
		get{
			return LanguageManager.Instance.GetTextValue("MESSAGE_SUCCESSFULLY_SYNC_PACKAGES");
		}
	}
	
	public static string MESSAGE_SUCCESSFULLY_DOWNLOAD_PERSONAL_CONTENT
	{
		get{
			return LanguageManager.Instance.GetTextValue("MESSAGE_SUCCESSFULLY_DOWNLOAD_PERSONAL_CONTENT");
		}
	}
	
		
	public static string TITLE_TIME_EXPIRED_IOTD
	{
		get{
			return LanguageManager.Instance.GetTextValue("TITLE_TIME_EXPIRED_IOTD");
		}
	}
	
	public static string MSG_TIME_EXPIRED_IOTD
	{
		get{
			return LanguageManager.Instance.GetTextValue("MSG_TIME_EXPIRED_IOTD");
		}
	}
	
	public static string TITLE_FAILED_UPDATE_PERSONAL_CONTENT
	{
		get{
			return LanguageManager.Instance.GetTextValue("TITLE_FAILED_UPDATE_PERSONAL_CONTENT");
		}
	}
	
	public static string MSG_FAILED_UPDATE_PERSONAL_CONTENT
	{
		get{
			return LanguageManager.Instance.GetTextValue("MSG_FAILED_UPDATE_PERSONAL_CONTENT");
		}
	}
	
	/// <summary>
	/// Unlike the localized titles around it, this title is a compile-time literal and stays the
	/// same in every language.
	/// </summary>
	public const string BUNDLE_POPUP_TITLE = "Congratulations!";
	/// <summary>
	/// Music starts at less than a third of the sound-effect default, which is the full value 1.
	/// </summary>
	public const float DEFAULT_VOLUME_MUSIC = 0.3f;
	public const float DEFAULT_VOLUME_SOUND = 1f;
	
	public const string DOWNLOAD_ONLY_JSON = "download_only_json";
	public const string DEFAULT_ICON = "0";
	
	/// <summary>
	/// Three timeout tiers, each double the one before: 10, 20 and 40. Pick the tier by how long
	/// the awaited work may take.
	/// </summary>
	public const float LOADING_VIEW_TIME_OUT_SMALL = 10f;
	public const float LOADING_VIEW_TIME_OUT = 20f;
	public const float LOADING_VIEW_TIME_OUT_BIG = 40f;
	/// <summary>
	/// Hide delays grow from 0.6 to 1.5 to 3, giving short, medium and long pauses before the
	/// loading view goes away.
	/// </summary>
	public const float LOADING_VIEW_HIDE_DELAY = 0.6f;
	public const float LOADING_VIEW_HIDE_MEDIUM_DELAY = 1.5f;
	public const float LOADING_VIEW_HIDE_LONG_DELAY = 3f;
	
	public const float LOADING_VIEW_PROGRESS_FULL = 1.0f;
	
	
	/// <summary>
	/// Picks one of four constants from two checks made on every read. A wide-screen smartphone
	/// gets IPHONE_NEW_CENTER_VALUE (0.5), and any other smartphone gets IPHONE_OLD_CENTER_VALUE
	/// (0.45). A wide non-smartphone gets TABLET_CENTER_VALUE (0.5), and otherwise
	/// IPAD_CENTER_VALUE (0.45). The result can differ between reads if ScreenSizeHelper's answers
	/// change.
	/// </summary>
	public static float CENTER_VALUE
	{
		get
		{
			if(ScreenSizeHelper.isSmartphone())
			{
				if(ScreenSizeHelper.IsWideScreen)
				{
					return IPHONE_NEW_CENTER_VALUE;
				}
				else
				{
					return IPHONE_OLD_CENTER_VALUE;
				}
			}
			else
			{
				if(ScreenSizeHelper.IsWideScreen)
				{
					return TABLET_CENTER_VALUE;
				}
				else
				{
					return IPAD_CENTER_VALUE;
				}
			}
		}
	}

	/// <summary>
	/// Same branching as CENTER_VALUE over the HALF constants. For example, a non-wide smartphone
	/// gets 0.45 and a non-wide non-smartphone gets 0.59.
	/// </summary>
	public static float HALF_CENTER_VALUE
	{
		get
		{
			if(ScreenSizeHelper.isSmartphone())
			{
				if(ScreenSizeHelper.IsWideScreen)
				{
					return IPHONE_NEW_HALF_CENTER_VALUE;
				}
				else
				{
					return IPHONE_OLD_HALF_CENTER_VALUE;
				}
			}
			else
			{
				if(ScreenSizeHelper.IsWideScreen)
				{
					return TABLET_HALF_CENTER_VALUE;
				}
				else
				{
					return IPAD_HALF_CENTER_VALUE;
				}
			}
		}
	}

	/// <summary>
	/// Same branching over the QUARTER constants: 0.7 for either wide case, 0.67 for a non-wide
	/// smartphone, and 0.675 for a non-wide non-smartphone.
	/// </summary>
	public static float QUARTER_CENTER_VALUE
	{
		get
		{
			if(ScreenSizeHelper.isSmartphone())
			{
				if(ScreenSizeHelper.IsWideScreen)
				{
					return IPHONE_NEW_QUARTER_CENTER_VALUE;
				}
				else
				{
					return IPHONE_OLD_QUARTER_CENTER_VALUE;
				}
			}
			else
			{
				if(ScreenSizeHelper.IsWideScreen)
				{
					return TABLET_QUARTER_CENTER_VALUE;
				}
				else
				{
					return IPAD_QUARTER_CENTER_VALUE;
				}
			}
		}
	}
	
	/// <summary>
	/// These constants feed the three properties above. Within each device set the values never
	/// decrease from CENTER to HALF to QUARTER. The old-smartphone set has equal CENTER and HALF
	/// values (0.45). The new-smartphone and tablet sets are identical, so editing one leaves the
	/// two wide-screen cases out of step unless both change.
	/// </summary>
	public const float IPHONE_OLD_CENTER_VALUE = 0.45f;
	public const float IPHONE_OLD_HALF_CENTER_VALUE = 0.45f;
	public const float IPHONE_OLD_QUARTER_CENTER_VALUE = 0.67f;

	public const float IPHONE_NEW_CENTER_VALUE = 0.5f;
	public const float IPHONE_NEW_HALF_CENTER_VALUE = 0.6f;
	public const float IPHONE_NEW_QUARTER_CENTER_VALUE = 0.7f;

	public const float IPAD_CENTER_VALUE = 0.45f;
	public const float IPAD_HALF_CENTER_VALUE = 0.59f;
	public const float IPAD_QUARTER_CENTER_VALUE = 0.675f;

	public const float TABLET_CENTER_VALUE = 0.5f;
	public const float TABLET_HALF_CENTER_VALUE = 0.6f;
	public const float TABLET_QUARTER_CENTER_VALUE = 0.7f;
	
	
	public const string BANNER_MY_IMAGES_UNIQUE_ID = "puzzle_maker_fullscreen";
	public const string BANNER_NO_ADS_UNIQUE_ID = "no_ads_fullscreen";
	
	
	/// <summary>
	/// The title is read from the key IOS_WALLPAPER_POPUP_MESSAGE1, a different key from the one
	/// the message property below uses.
	/// </summary>
	public static string IOS_WALLPAPER_POPUP_TITLE
	{
		get{
			return LanguageManager.Instance.GetTextValue("IOS_WALLPAPER_POPUP_MESSAGE1");
		}
	}
	
	public static string IOS_WALLPAPER_POPUP_MESSAGE
	{
		get{
			return LanguageManager.Instance.GetTextValue("IOS_WALLPAPER_POPUP_MESSAGE");
		}
	}
	
	public const string DEFAULT_IMAGE_OF_THE_DAY_PACKAGE_NAME = "DefaultImageOfTheDay";
	
	public const int CENTER_ON_CHILD_AUTO_ALIGN_MIN_CHILD_COUNT_SCALE_4_3 = 4;
	
	public const float SCROLL_GRID_START_RIGHT_ALIGN_VALUE = 0.9f;
	
	public static string ABBREVIATION_DAY
	{
		get{
			return LanguageManager.Instance.GetTextValue("AbbreviationDay");
		}
	}
	
	public static string ABBREVIATION_HOUR
	{
		get{
			return LanguageManager.Instance.GetTextValue("AbbreviationHour");
		}
	}
	
	public static string ABBREVIATION_MINUTE
	{
		get{
			return LanguageManager.Instance.GetTextValue("AbbreviationMinute");
		}
	}
	
	public static string ABBREVIATION_SECONDS
	{
		get{
			return LanguageManager.Instance.GetTextValue("AbbreviationSecond");
		}
	}
	
	/// <summary>
	/// Stored under puzzle_sticking and defaults to true when nothing is stored, so sticking stays
	/// on until a false is explicitly saved.
	/// </summary>
	public static bool EnablePuzzleStiking
	{
		get
		{
			return SettingsManager.GetBoolean("puzzle_sticking", true);
		}
		set
		{
			SettingsManager.SetBoolean("puzzle_sticking", value);
		}
	}
	
	public const float TIME_BEFORE_START_GAME_ON_LONG_PRESS = 0.2f;
	public const float IPAD_RATIO = 1.4f;
	
	#region in app update
	
	public const int UIROOT_PHONE_SCREEN_HEIGHT = 1100;
		
	#endregion
	
	#region new play view
	public const int PLAY_VIEW_SPACE_BETWEEN_PACKAGES = 20;
	#endregion
	
	#region rate us url
	/// <summary>
	/// Returns one fixed store address on every platform. Nothing here branches on the device.
	/// </summary>
	public static string RATE_US_URL
	{
		get
		{
			return "https://play.google.com/store/apps/details?id=com.kids.game.jigsaw.puzzle.cat.beach";
		}
	}
	#endregion
	
	#region facebook invite friends
	
	public static string INVITE_FB_USER_TITLE
	{
		get{
			return string.Empty;
		}
	}
	
	public static string INVITE_FB_USER_MSG
	{
		get{
			return string.Empty;
		}
	}
	#endregion
	#region share
	public const string SHARE_EMAIL_SUBJECT = "Cool Jigsaw Puzzles";
	
	/// <summary>
	/// Fills the localized template with two arguments: {0} is the piece count
	/// GameState._GetNumbersPiecesCount returns for GameState.Mode, and {1} is
	/// GameState.PictureSetAlias. Afterwards every two-character backslash-n sequence left in the
	/// text becomes Environment.NewLine, so an escaped \n stored in the table turns into a real
	/// line break. A template that references {2} or higher makes string.Format throw
	/// FormatException.
	/// </summary>
	public static string SHARE_EMAIL_MSG
	{
		get{
			return string.Format(LanguageManager.Instance.GetTextValue("SHARE_EMAIL_MSG"),GameState._GetNumbersPiecesCount(GameState.Mode), GameState.PictureSetAlias).Replace("\\n",System.Environment.NewLine);
		}
	}
	#endregion
	
	/// <summary>
	/// Reads PURCHASE_FAILED_POPUP_TITLE_KEY, which is distinct from the
	/// PURCHASE_FAILED_POPUP_TITLE key used by PURCHASE_FAILED_POPUP_TITLE above.
	/// </summary>
	public static string TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT
	{
		get{
			return LanguageManager.Instance.GetTextValue("PURCHASE_FAILED_POPUP_TITLE_KEY");
		}
	}
	
	public static string MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT
	{
		get{
			return LanguageManager.Instance.GetTextValue("MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT");
		}
	}
	
	#region banner settings
	public const long INMOBI_BANNER_ID = 0L;
	public const string INMOBI_PROPERTY_ID = "INMOBI_PROPERTY_ID_PLACEHOLDER";
	public const string MOPUB_BANNER_ZONE_PHONE_ID = "MOPUB_BANNER_ZONE_PHONE_ID_PLACEHOLDER";
	public const string MOPUB_BANNER_ZONE_TABLET_ID = "MOPUB_BANNER_ZONE_TABLET_ID_PLACEHOLDER";
	#endregion
	
	#region ad color
	public const string AndroidAdmobBannerAdUnitId = "ANDROID_ADMOB_BANNER_AD_UNIT_ID_PLACEHOLDER";
	public const string AndroidAdmobInterstitialAdUnitId = "ANDROID_ADMOB_INTERSTITIAL_AD_UNIT_ID_PLACEHOLDER";
	public const string AmazonAdmobBannerAdUnitId = "AMAZON_ADMOB_BANNER_AD_UNIT_ID_PLACEHOLDER";
	public const string AmazonAdmobInterstitialAdUnitId = "AMAZON_ADMOB_INTERSTITIAL_AD_UNIT_ID_PLACEHOLDER";
	
	public const string IosAdmobBannerAdUnitId = "IOS_ADMOB_BANNER_AD_UNIT_ID_PLACEHOLDER";
	
	//MMedia
	public const string IosMmediaBannerPlacementId = "IOS_MMEDIA_BANNER_PLACEMENT_ID_PLACEHOLDER";

	//Only for Android!!!
	public const string AndroidAdColonyAppID = "ANDROID_ADCOLONY_APP_ID_PLACEHOLDER";
	public const string AndroidAdColonyInterstitialZoneId = "ANDROID_ADCOLONY_INTERSTITIAL_ZONE_ID_PLACEHOLDER";

	//Only for Ios!!!
	public const string IosAdColonyAppID = "IOS_ADCOLONY_APP_ID_PLACEHOLDER";
	public const string IosAdColonyInterstitialZoneId = "IOS_ADCOLONY_INTERSTITIAL_ZONE_ID_PLACEHOLDER";

	//Fake for all Platforms
	public const string FAKE_SERVER_URL = "http://203.0.113.10:8080/ad-server/android";
	public const string FAKE_SERVER_SLOT_ID = "nexage_new";
	
	//end ad color
	#endregion

	#region ads case code
	public const int GAMES_COMPLETED_COUNT_FOR_ADS_HELL_MODE = 10;
	public const int NUMBER_RUN_APP_FOR_SHOW_POP_DAILY_IMAGE = 5;
	#endregion

	#region play view wide screen smartphone position
		/// <summary>
		/// The default position is a float, while the two down positions are ints. The smartphone
		/// variant (785) is lower than the general one (1068).
		/// </summary>
		public const float DEFAULT_POSITION_SCROLL_PLAY_VIEW = 0f;
		public const int DOWN_POSITION_SCROLL_PLAY_VIEW = 1068;
		public const int DOWN_POSITION_SCROLL_PLAY_VIEW_SMARTHONE = 785;
	#endregion
	#region text button play_view
		public const string TEXT_BUTTON_OPEN_MY_COLLECTION = "PlayPackageView.BackgroundHolderOtherPackages.Header_Key";
		public const string TEXT_BUTTON_CLOSE_MY_COLLECTION = "PlayPackageView.BackgroundHolderOtherPackages.Header_Key1";
	#endregion
	#region POP UP FEATURE DAILY IMAGE
	public static string TITLE_POP_UP_FEATURE_DAILY_IMAGE
	{
		get{
			return LanguageManager.Instance.GetTextValue("TITLE_POP_UP_FEATURE_DAILY_IMAGE");
		}
	}
	
	public static string MESSAGE_FEATURE_DAILY_IMAGE
	{
		get{
			return LanguageManager.Instance.GetTextValue("MESSAGE_FEATURE_DAILY_IMAGE");
		}
	}
	/// <summary>
	/// The Android close label is a fixed literal. The iOS label below is looked up under
	/// btnDone_Label and so follows the current language.
	/// </summary>
	public const string TEXT_BUTTON_CLOSE_POP_UP_ANDROID = "Ok";
	public static string TEXT_BUTTON_CLOSE_POP_UP_IOS
	{
		get{
			return LanguageManager.Instance.GetTextValue("btnDone_Label");
		}
	}	
	#endregion
}
