/*
 * Holds app-wide settings: local and remote file paths, ad unit identifiers, tags, resource folder
 * names and a few tunable values.
 */
using UnityEngine;
public class PathGame
{
    public static bool IS_ADS
    {
        get
        {
            // Ads are on unless the saved "noads" value reads true.
            return !GirlSpace.GirlSpace_SimpleSave.manager.data["noads"].AsBool;
        }
    }
    public const string PATH_CONFIG_FROOM_SERVER = "http://config-host.example/waifu3dvr/config.bytes";
    public const string PATH_LOCAL_INI_FILE = "/ini_ver_1.bytes";
    public const string PATH_DIC_ASSETBUNDLE = "/";
    public const string PATH_LOCAL_SHARE_SHOP = "/shop/shop.xml";
    public const string PATH_LIST_WAIFU_RESOURCES = "list_waifu";
    public const string PACKAGE_USER_DEFINE = "database_waifuvr.pk";
    public const string PATH_FILE_CONFIG_LOCAL = "configlocal";
    public const string PATH_SDCARD_FOR_IMAGE_SCREEN_SHORT = "/Screnshort";
    public const string ADSMOB_BANNER = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    public const string ADSMOB_FULLADS = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

    /// <summary>
    /// Unlike the const members above, these are static fields and can be changed at runtime.
    /// </summary>
    public static bool IS_DEV = false;

    public static int VERSION = 1;

    public static string TAG_TILE = "Tile";

    public static string TAG_ITEM_GAME_RUN = "ITem_GRun";
    public static float HARD_RATE = 80;

    public static string PATH_TILE_PREFABS_RESOURCES = "Tile/";

    public static string NAME_MAIN_MAID = "kiki";
    public static string NAME_FREE_MAID = "kiki";

    public static string ID_BBUNDLE = "https://play.google.com/store/apps/details?id=com.jalmevio.waifu3dvrver2";
    public static string URL_INI_FILE = "http://config-host.example/waifu3dvr/ini.bytes";
    

}
