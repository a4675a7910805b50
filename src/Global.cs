/*
 * Holds app-wide static state in one class: tuning numbers, game and UI flags, server endpoint
 * names, resource folder and sound names, scene names and update-package paths. The static
 * constructor runs before any of these members is first used. It classifies the screen's aspect
 * ratio from Screen.width and Screen.height, then picks a matching reference canvas size. It also
 * adds a Word entry to the order dictionary. URLInfo builds full request URLs on its first call,
 * and small helpers return file suffix lists and a shuffled list of indices.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// All members are static, so every scene and script shares a single copy of these values, and a
/// write anywhere is seen everywhere.
/// </summary>
public class Global
{
    /// <summary>
    /// 帧率
    /// </summary>
    public static int Fps = 40;
    /// <summary>
    /// 购买步骤
    /// </summary>
    public static Dictionary<UserOrderType, UserOrder> dicUserOrder = new Dictionary<UserOrderType, UserOrder>();
    /// <summary>
    /// 是否有网络请求
    /// </summary>
    public static bool isShield = true;
    /// <summary>
    /// 当前宝箱任务奖励
    /// </summary>
    public static int TaskRewardCount = 1;
    /// <summary>
    /// 使用器具时镜头拉近距离
    /// </summary>
    public static float UseDis = 8;
    public static float TalkDis = 12;
    /// <summary>
    /// 是否在宝箱开启过程中
    /// </summary>
    public static bool isFromTreasure = false;
    /// <summary>
    /// 剧情节点
    /// </summary>
    public static bool isEndPlot = false;
    /// <summary>
    /// 剧情奖励列表
    /// </summary>
    public static List<MainItemSettlement> listItems = new List<MainItemSettlement>();
    /// <summary>
    /// 日常learn台词
    /// </summary>
    public static int StageWord = 80;
    /// <summary>
    /// C# runs all static field initializers, in textual order, before this body, so dicUserOrder
    /// already exists when the Word entry is added. The body itself runs once, before the first
    /// access to any member of Global.
    /// </summary>
    static Global()
    {
        // GetSceneRate must run first, because SetCanvasSize reads the screenRate, ScreenWidth and
        // ScreenHeight values it sets.
        GetSceneRate();
        SetCanvasSize();
        // Only the Word key is seeded here. Adding the same key again through Add would throw, so
        // later code should use the indexer or TryGetValue for this entry.
        dicUserOrder.Add(UserOrderType.Word, new UserOrder());
    }

    #region 字段类

    public static string appkey = "YOUR_APP_KEY";
    /// <summary>
    /// ServerURL_Gen is the prefix URLInfo joins to each endpoint name. ServerURL is not part of
    /// that map.
    /// </summary>
    public static string ServerURL_Gen = "http://api.example/v3/";
    public static string ServerURL = "http://api.example/";
    /// <summary>
    /// VIP page pictures: &lt;VipImageURL&gt;1.jpg to 8.jpg.
    /// </summary>
    public static string VipImageURL = "http://images.example/vip";
    /// <summary>
    /// 统计使用数据
    /// </summary>
    public static string ServerURL_addStatisticsRecord = "addStatisticsRecord";
    /// <summary>
    /// 上传设备信息、个人设置
    /// </summary>
    public static string ServerURL_SetUserInfo = "setUserInfo";
    /// <summary>
    /// Each of these strings is used twice by URLInfo: as the lookup key and as the path suffix.
    /// Changing one value changes both the key callers must pass and the request path, e.g.
    /// "getToken" maps to ServerURL_Gen + "getToken".
    /// </summary>
    public static string ServerURL_AddPropsList = "addPropsList";
    public static string ServerURL_GetToken = "getToken";
    public static string ServerURL_GetVerificationCode = "getVerificationCode";
    public static string ServerURL_SetUserLearnProgress = "setUserLearnProgress";
    public static string ServerURL_Update = "update";
    public static string ServerURL_BindingTelphone = "bindingTelphone";
    public static string ServerURL_FeedBack = "feedBack";
    public static string ServerURL_CheckUserLoginDevice = "checkUserLoginDevice";
    public static string ServerURL_GetServerTime = "getServerTime";
    public static string ServerURL_GetGoodsList = "getGoodsList";
    public static string ServerURL_UnifiedOrder = "unifiedOrder";
    public static string ServerURL_CheckPayResult = "checkPayResult";
    public static string ServerURL_Check = "check";
    public static string ServerURL_Share = "share";
    public static string ServerURL_InviteUser = "inviteUser";
    public static string ServerURL_InviteList = "inviteList";
    public static string ServerURL_ShowService = "showService";
    public static string ServerURL_GetCurVersion = "getCurVersion";

    /// <summary>
    /// Filled on the first URLInfo call only and never cleared, so later changes to ServerURL_Gen
    /// or to the endpoint fields do not reach URLs already built.
    /// </summary>
    static Dictionary<string, string> uRLInfo = new Dictionary<string, string>();
    /// <summary>
    /// Returns the full URL for an endpoint name by looking it up in the cached map, building the
    /// map first if it is empty.
    /// </summary>
    public static string URLInfo(string key)
    {
        // An empty map means this is the first call, so the map is filled once here and later
        // calls only look up.
        if (uRLInfo.Count == 0)
        {
            // Keys are the current values of the endpoint fields, so callers should pass those
            // fields rather than retyped literals to be sure of a match.
            uRLInfo[ServerURL_addStatisticsRecord] = ServerURL_Gen + ServerURL_addStatisticsRecord;
            uRLInfo[ServerURL_SetUserInfo] = ServerURL_Gen + ServerURL_SetUserInfo;
            uRLInfo[ServerURL_AddPropsList] = ServerURL_Gen + ServerURL_AddPropsList;
            uRLInfo[ServerURL_GetToken] = ServerURL_Gen + ServerURL_GetToken;
            uRLInfo[ServerURL_GetVerificationCode] = ServerURL_Gen + ServerURL_GetVerificationCode;
            uRLInfo[ServerURL_SetUserLearnProgress] = ServerURL_Gen + ServerURL_SetUserLearnProgress;
            uRLInfo[ServerURL_Update] = ServerURL_Gen + ServerURL_Update;
            uRLInfo[ServerURL_BindingTelphone] = ServerURL_Gen + ServerURL_BindingTelphone;
            uRLInfo[ServerURL_FeedBack] = ServerURL_Gen + ServerURL_FeedBack;
            uRLInfo[ServerURL_CheckUserLoginDevice] = ServerURL_Gen + ServerURL_CheckUserLoginDevice;
            uRLInfo[ServerURL_GetServerTime] = ServerURL_Gen + ServerURL_GetServerTime;
            uRLInfo[ServerURL_GetGoodsList] = ServerURL_Gen + ServerURL_GetGoodsList;
            uRLInfo[ServerURL_UnifiedOrder] = ServerURL_Gen + ServerURL_UnifiedOrder;
            uRLInfo[ServerURL_CheckPayResult] = ServerURL_Gen + ServerURL_CheckPayResult;
            uRLInfo[ServerURL_Check] = ServerURL_Gen + ServerURL_Check;
            uRLInfo[ServerURL_Share] = ServerURL_Gen + ServerURL_Share;
            uRLInfo[ServerURL_InviteUser] = ServerURL_Gen + ServerURL_InviteUser;
            uRLInfo[ServerURL_InviteList] = ServerURL_Gen + ServerURL_InviteList;
            uRLInfo[ServerURL_ShowService] = ServerURL_Gen + ServerURL_ShowService;
            uRLInfo[ServerURL_GetCurVersion] = ServerURL_Gen + ServerURL_GetCurVersion;
        }
        // A key that is not one of the twenty endpoint names added above makes the Dictionary
        // indexer throw KeyNotFoundException; no fallback URL is returned.
        return uRLInfo[key];
    }

    /// <summary>
    /// 敏感词
    /// </summary>
    public static string KeyCode = "select|insert|update|delete|from|count|drop|table|or|and|user|order|group|by|asc|desc|where|*|-|;|,|.|/|\\|%|@|!|'|{|}|[|]|_|\"";


    /// <summary>
    /// Folder names here are relative names. Only LogFolder and LoadFileByLocal are turned into
    /// full paths in this class.
    /// </summary>
    public static string BoardShotFolder = "f/BoardShot";
    /// <summary>
    /// Evaluated once during type initialization from Application.persistentDataPath, and it ends
    /// with a slash, so callers append only a file name.
    /// </summary>
    public static string LogFolder = Application.persistentDataPath + "/Logs/";
    public static string GlobalFolder = "Global";
    public static string BihuaFolder = "Bihua";
    public static string ToysGameFolder = "ToysGame";
    public static string ZiyuanFolder = "ziyuan";
    public static string StoryConfig = "Config/Story";
    public static string TreasureFolder = "Treasure";
    public static string TaltanorAIFolder = "TaltanorAI";
    public static string DragonAIFolder = "DragonAI";
    public static string DrawingBoardFolder = "DrawingBoard";
    public static string KitchenItemFolder = "KitchenItem";
    public static string StoryContentFolder = "StoryContent";
    public static string StoryPrafabFolder = "StoryPrafab";
    public static string StoryAnimFolder = "StoryAnim";
    public static string BoardTemplateFolder = "BoardTemplate";
    public static string RoomFolder = "Room";
    public static string WordFolder = "word";
    public static string WordCardFolder = "wordCard";
    public static string WordJiaguwenFolder = "WordJiaguwen";
    public static string WordWriteFolder = "WordWrite";
    public static string WordWriteAutoFolder = "WordWriteAuto";
    public static string WordWriteBackgroundFolder = "WordWriteBackground";
    public static string WordSongFolder = "WordSong";
    public static string WordAnimaFolder = "WordAnima";
    public static string WordSongAnimaFolder = "WordSongAnima";
    public static string WordEffect = "WordEffect";
    public static string BishuaFolder = "Bishua";
    public static string KitchenFolder = "Kitchen";
    public static string PanziFolder = "Panzi";
    public static string ShuicaoFolder = "Shuicao";
    public static string AnbanFolder = "Anban";
    public static string GuozhiFolder = "Guozhi";
    public static string MusicFolder = "Music";
    /// <summary>
    /// Static initializers run in textual order, so ZiyuanFolder must stay declared above this
    /// line. If it moved below, it would still be null here and the path would end in a bare slash.
    /// </summary>
    public static string LoadFileByLocal = PathUtil.getDataPath() + "/" + ZiyuanFolder;
    /// <summary>
    /// These are plain resource names. Several differ from their field name, e.g. WriteChanageSound
    /// holds "Duang", so search by value when tracing which field a sound file belongs to.
    /// </summary>
    public static string OneSound = "One";
    public static string TwoSound = "Two";
    public static string ThreeSound = "Three";
    public static string ThreeWriteSound = "ThreeWrite";
    public static string TwoErrorSound = "TwoError";
    public static string TwoRightSound = "TwoRight";
    public static string WriteChanageSound = "Duang";
    public static string FourEndSound = "FourEnd";
    public static string FourEndJumpSound = "FourEndJump";
    public static string RotationCardSound = "RotationCard";
    public static string PushCardSound = "PushCard";
    public static string OpenChestSound = "openchest";
    public static string JiaguSound = "jg";
    public static string ChestFindSound = "ChestFind";
    public static string FristHintSound = "FristHint";
    public static string FristHint2Sound = "FristHint2";
    public static string FristHint3Sound = "FristHint3";
    public static string MainBulletSound = "MainBullet";
    public static string kuaimenSound = "kuaimen";
    public static string LoseSound = "Lose";
    public static string WinSound = "Win";
    public static string Win2Sound = "Win2";
    public static string ClickSound = "Click";
    public static string Click2Sound = "Click2";
    public static string Click3Sound = "Click3";
    public static string Click4Sound = "Click4";
    public static string FixQiaoSound = "FixQiao";
    public static string QiaoBadSound = "QiaoBad";
    public static string BackHomeSound = "BackHome";
    public static string CrySound = "Cry";
    public static string ChestAppearSound = "ChestAppear";
    public static string NoChestsSound = "NoChests";
    public static string NoneNetWorkSound = "NetWork_None";
    public static string ItemConflictSound = "ItemConflict";
    public static string TreasureLockSound = "TreasureLock";
    public static string BGMTreasureSelectSound = "BGMTreasureSelect";
    public static string KitchenInitSound = "KitchenInit";
    public static string ShenhuaFindSound = "ShenhuaFind";
    public static string MainClickSound = "MainClick";
    public static string FridgeCloseDoorSound = "FridgeCloseDoor";
    public static string FridgeOpenDoorSound = "FridgeOpenDoor";
    public static string NoZuanshiSound = "NoZuanshi";
    public static string WaitOpenSound = "WaitOpen";
    public static string ZuanshiFlySound = "ZuanshiFly";
    public static string ZuanshiArriveSound = "ZuanshiArrive";
    public static string DownZipEerrorSound = "DownZipEerror";
    public static string ListenMusicSound = "ListenMusic";
    public static string UpdateMusicSound = "UpdateMusic";
    public static string OpenJuanzhouSound = "OpenJuanzhou";
    public static string BuyClothSound = "BuyCloth";
    public static string AppStartSound = "AppStart";
    public static string ItemFindSound = "ItemFind";
    public static string BagEndTalkSound = "BagEndTalk";
    public static string BagNeedSound = "BagNeed";
    public static string BagNoHavaSound = "BagNoHava";
    public static string ShiciSound = "Shici";
    public static string StorySound = "Story";
    public static string ClothSound = "Cloth";
    public static string MusicSound = "Music";
    public static string MusicStorySound = "MusicStory";
    public static string BagClothSound = "BagCloth";
    public static string BagShiciSound = "BagShici";
    public static string BagStorySound = "BagStory";
    public static string BagMusicSound = "BagMusic";
    public static string BagMusicStorySound = "BagMusicStory";
    public static string BagShenhuaSound = "BagShenhua";
    public static string FarHuabanSound = "FarHuaban";
    public static string FarMaSound = "FarMa";
    public static string FarDragonSound = "FarDragon";
    public static string MoveHuabanSound = "MoveHuaban";
    public static string MoveBigSound = "MoveBig";
    public static string MoveQiMaSound = "MoveQiMa";
    public static string TaltanorShyHundunSound = "TaltanorShyHundun";
    public static string TaltanorBecarefuliSound = "TaltanorBecareful";
    public static string DragonTiredTreasureSound = "DragonTiredTreasure";
    public static string DragonTiredMainSound = "DragonTiredMain";
    public static string PowerFullSound = "PowerFull";
    public static string TaltanorStoryFindSound = "StoryFind";
    public static string FoodNoHavaSound = "FoodNoHava";
    public static string TaltanorDragonHideSound = "DragonHide";
    public static string WordDownLoadSound = "WordDownLoad";
    public static string DragonDropSound = "DragonDrop";
    public static string DragonRoarSound = "DragonRoar";
    public static string DragonEatSound = "DragonEat";
    public static string DragonChangeSound = "DragonChange";
    public static string DragonCrySound = "DragonCry";
    public static string DragonJumpUpSound = "DragonJumpUp";
    public static string DragonJumpSound = "DragonJump";
    public static string HundunSound = "hundun";
    public static string HundunMagicSound = "HundunMagic";
    public static string HundunStoneMagicSound = "HundunStoneMagic";
    public static string HundunGiggleSound = "HundunGiggle";
    public static string HundunShockSound = "HundunShock";
    public static string HundunRunAwaySound = "HundunRunAway";
    public static string HundunCarrySound = "HundunCarry";
    public static string HundunGaspSound = "HundunGasp";
    public static string HundunFlownSound = "HundunFlown";
    public static string HundunChestFlyTalkSound = "HundunChestFlyTalk";
    public static string HundunChestWinTalkSound = "HundunChestWinTalk";
    public static string HundunChestHideTalkSound = "HundunChestHideTalk";
    public static string TudiViewSound = "TudiView";
    public static string StoneSound = "Stone";
    public static string StoneErrorSound = "StoneError";
    public static string StoneRightSound = "StoneRight";
    public static string StoneShootSound = "StoneShoot";
    public static string StoneDropSound = "StoneDrop";
    public static string StoneMoveSound = "StoneMove";
    public static string StoneBoomSound = "StoneBoom";
    public static string BookClickSound = "BookClick";
    public static string GushiClickSound = "GushiClick";
    public static string HuibenClickSound = "HuibenClick";
    public static string ChengyuClickSound = "ChengyuClick";
    public static string ShenhuaClickSound = "ShenhuaClick";
    public static string ReelOpenSound = "ReelOpen";
    public static string XunZhaoSound = "XunZhao";
    public static string FindWordSound = "FindWord";
    public static string TurnPageSound = "TurnPage";
    public static string CameraClickSound = "CameraClick";
    public static string ClothButtonClickSound = "ClothButtonClick";
    public static string ClothRoomBGMSound = "ClothRoomBGM";
    public static string ClothRoomOpenSound = "ClothRoomOpen";
    public static string UnknownBoxBGM = "BGMUnKnown";
    public static string FireSound = "Fire";
    public static string DamageSound = "Damage";
    public static string ZaSound = "Za";
    public static string ZaEndSound = "ZaEnd";
    public static string HammerLockSound = "HammerLock";
    public static string JagsawLockSound = "JagsawLock";
    public static string LevelDoneSound = "LevelDone";
    public static string ZhuanpanSound = "Zhuanpan";
    public static string BGMUnknown1Sound = "BGMUnknown1";
    public static string BGMUnknown2Sound = "BGMUnknown2";
    public static string FogLeaveSound = "FogLeave";
    public static string FogComeSound = "FogCome";
    public static string UnknownBoxWinSound = "UnknownBoxWin";
    public static string UnknownBoxLoseSound = "UnknownBoxLose";
    public static string AnimalClick = "AnimaClick";
    public static string AnimalRightSound = "AnimalRight";
    public static string AnimalErrorSound = "AnimalError";
    public static string AnimalSwabSound = "AnimaSwab";
    public static string AnimalBengdaiSound = "AnimaBengdai";
    public static string YaoBaiSound = "yaobai";
    public static string AnimalFailSound = "daoxia";
    public static string AnswerRightSound = "AnswerRight";
    public static string AnswerErrorSound = "AnswerError";
    public static string PickRightSound = "PickRight";
    public static string AnimalHelpSound = "AnimalHelp";
    public static string AnimalSaveSound = "AnimalSave";
    public static string AnimalHurtSound = "AnimalHurt";
    public static string AnimalJiErrorSound = "AnimalJiError";
    public static string AnimalJiRightSound = "AnimalJiRight";
    public static string JiWinSound = "JiWin";
    public static string JiLoseSound = "JiLose";
    public static string HundunHitSound = "HundunHit";
    public static string UnLockSound = "UnLock";
    public static string AnimalOneRightSound = "AnimalOneRight";
    public static string AnimaJiHurtSound = "AnimaJiHurt";
    public static string AnimalHuanDaqiSound = "AnimalHuanDaqi";
    public static string AnimalHuanZhandanSound = "AnimalHuanZhandan";
    public static string AnimalCHPoshuiSound = "AnimalCHPoshui";
    public static string zaqiaoSound = "zaqiao";
    public static string wrongSound = "wrong";
    public static string wrong1Sound = "wrong1";
    public static string DragQiaoSound = "DragQiao";
    public static string RightQiaoSound = "RightQiao";
    public static string QiaoGameBeginSound = "QiaoGameBegin";
    public static string StartTreasureSound = "StartTreasure";
    public static string StartARSound = "StartAR";
    public static string StartManualSound = "StartManual";
    public static string StartBookShelfSound = "StartBookShelf";
    public static string StartToyBoxSound = "StartToyBox";
    public static string VersionUpdateSound = "VersionUpdate";
    public static string DeviceWarningSound = "DeviceWarning";
    public static string DeviceWarning2Sound = "DeviceWarning2";
    public static string MusicStartSound = "MusicStart";
    public static string MusicChooseSound = "MusicChoose";
    public static string MusicLookForSound = "MusicLookFor";
    public static string XiaolongShuiJiaoSound = "XiaoLongSleep";
    public static string XiaoLongHuLu = "XiaoLongHuLu";
    public static string XiaoLongSleepBGM = "XiaoLongSleepBGM";
    public static string TaltaNorTiShiXiaoLong = "TaltaNorTiShiXiaoLong";
    public static string BuyshenghuaSound = "Buyshenghua";
    public static string WelComeOpenSound = "OpenWelcome";
    public static string WelComeBackSound = "BackWelcome";
    public static string WelComeLoadSceneSound = "LoadSceneWelcome";
    public static string WelComeFristSound = "Welcome";
    public static string WakeSound = "wake";
    public static int WakeSoundCount = 4;

    /// <summary>
    /// Gives the allowed click error as an integer. The unit and the comparison that uses it are
    /// outside this class.
    /// </summary>
    public static int ClickOffset = 10;//点击误差
    #region 场景名称
    /// <summary>
    /// Scene names are fixed strings. Scene_Treasure is the exception and is computed on every
    /// read.
    /// </summary>
    public static string Scene_Load = "Loading";
    public static string Scene_Main = "Main";
    public static string Scene_Start = "Start";
    public static string Scene_Title = "Title";
    public static string Scene_ParentCentre = "ParentCentre";
    /// <summary>
    /// Not cached: each get calls DataUserShenHua.GetNowShenhuaIndex() again. For example, an index
    /// of 2 yields "Treasure2", so the result follows the current index.
    /// </summary>
    public static string Scene_Treasure
    {
        get
        {
            return "Treasure" + DataUserShenHua.GetNowShenhuaIndex();
        }
    }
    #endregion
    public static string UpdateServer_URL = "http://update.example";

    /// <summary> 发布渠道 </summary>
    public static string ReleaseName = "inner_test";
    /// <summary> 版本标识 </summary>
    public static int Version = 0;
    /// <summary> 下载根目录 </summary>
    public static string ConfigRoot_Dir = "f";
    /// <summary>
    /// Both config paths share this file name. With ConfigRoot_Dir "f", they resolve to
    /// "f/config.json" for the current version and "f/update/config.json" for the update package.
    /// </summary>
    public static string ConfigFile = "config.json";
    /// <summary> 当前版本配置文件路径 </summary>
    public static string CurrentVersionConfig_Path = ConfigRoot_Dir + "/" + ConfigFile;
    /// <summary> 更新包目录 </summary>
    public static string UpdatePackage_Dir = ConfigRoot_Dir + "/update";
    /// <summary> 新版本配置文件路径 </summary>
    public static string UpdateConfigFile_Path = UpdatePackage_Dir + "/" + ConfigFile; ///新的更新包路径

    #endregion

    #region 更新相关
    /// <summary> 当前本地热更新资源的根目录  </summary>
    public static string Key_CurrentUpdateConfig = "currentUpdateConfig";
    /// <summary> 本地ini路径 </summary>
    public static string Key_NewUpdateConfig = "newUpdateConfig";
    #endregion
    #region 游戏相关
    /// <summary>
    /// 进入某场景后的第一次点击延迟
    /// </summary>
    public static float ClickDelayeMax = .4f;
    /// <summary>
    /// 是否是第一次打开游戏
    /// </summary>
    public static bool isFirstOpenGame = true;
    /// <summary>
    /// 是否是该场景第一次打开
    /// </summary>
    public static Dictionary<int, bool> dicSceneFirstOpen = new Dictionary<int, bool>();
    /// <summary>
    /// 是否有界面打开
    /// </summary>
    public static bool isOpenUI = false;
    /// <summary>
    /// 是否有复习界面打开
    /// </summary>
    public static bool isOpenFuxiUI = false;

    /// <summary>
    /// 是否有验证码界面打开
    /// </summary>
    public static bool isOpenVerificationUI = false;
    /// <summary>
    /// 是否是触摸拖拽萌萌龙
    /// </summary>
    public static bool isDragDragon = false;
    /// <summary>
    /// 拖拽食物
    /// </summary>
    public static bool isDragFood = false;
    /// <summary>
    /// 小龙的随机等待时间
    /// </summary>
    public static int XLWaitRandomTime = 10;
    /// <summary>
    /// 小龙的随机打断时间
    /// </summary>
    public static int XLBreakRandomTime = 5;

    /// <summary>
    /// 当前体力
    /// </summary>
    public static int NowPower = 100;
    /// <summary>
    /// 每秒增加的体力
    /// </summary>
    public static int PowerMaxTime = 5;
    /// <summary>
    /// 恢复体力的物品
    /// </summary>
    public static int BaozaPower = 1;
    /// <summary>
    /// 体力恢复时间
    /// </summary>
    public static int TimeSeconds = 10;
    public static int FuxiPower = 15;
    public static int FoodPower = 5;
    public static int ShiciPower = 15;
    public static int StoryPower = 10;
    public static int MusicPower = 10;
    public static int ToyGamePower = 5;

    /// <summary>
    /// 点击节点
    /// </summary>
    public static bool isCanRest = true;
    /// <summary>
    /// 是否在家长中心界面开始休息
    /// </summary>
    public static bool isInParentCentre = false;
    /// <summary>
    /// 去购买spring
    /// </summary>
    public static bool isGotoBuy = false;
    /// <summary>
    /// 开始休息
    /// </summary>
    public static bool isBeginResting = false;
    /// <summary>
    /// 通知活动是否已经验证成功了一次
    /// </summary>
    public static bool isVerificationed = false;
    /// <summary>
    /// 是否是登录完成返回title场景第一次加载TitleUIController
    /// </summary>
    public static bool isFristLoad = true;
    /// <summary>
    /// 家长中心直接跳转购买界面
    /// </summary>
    public static ToParentCenterType pcEnum = ToParentCenterType.None;
    /// <summary>
    /// 开始游戏的时候若有道具，则不直接跳转到主界面，因为道具对话篮需要获取title场景的脚本
    /// </summary>
    public static int needItemID = -1;
    /// <summary>
    /// 选择文字卡片
    /// </summary>
    public static Component eventCompennt = null;
    /// <summary>
    /// 当前配对次数
    /// </summary>
    public static int nowLearnCount = 1;

    /// <summary>
    /// 首次进入日常
    /// </summary>
    public static bool isFristOpenAPP = false;
    /// <summary>
    /// 是否有真实的拼音卡片
    /// </summary>
    public static bool isHaveARCard = false;
    /// <summary>
    /// 拼音完成宝箱必须复习
    /// </summary>
    public static float LimitReviewChest = 4;
    /// <summary>
    /// 当前总汉字个数
    /// </summary>
    public static float TotalWord = 60;
    /// <summary>
    /// 当前古诗总个数
    /// </summary>
    public static float TotalShiCi = 36;
    /// <summary>
    /// 当前故事总个数
    /// </summary>
    public static float TotalStory = 12;

    #endregion

    #region 家长设置
    /// <summary>
    /// Unity's Rect takes x, y, width, height, so this area starts at (400, 150) and is 1081 by
    /// 737.
    /// </summary>
    public static Rect photoRect = new Rect(400, 150, 1081, 737);
    #endregion
    #region 界面适配
    /// <summary>
    /// Set once by GetSceneRate in the static constructor. In the ScreenOther case ScreenWidth and
    /// ScreenHeight may be rescaled, so they can differ from the live Screen.width and
    /// Screen.height.
    /// </summary>
    public static ScreenRate screenRate;
    public static Vector2 canvasSize;
    public static int ScreenWidth;
    public static int ScreenHeight;
    /// <summary>
    /// Tries a fixed list of ratios in order. For each one it computes the height that ratio
    /// implies from the width, and the first within 5 pixels of the real height wins. Earlier
    /// ratios take precedence: a 1920 by 1080 screen stops at 16:9 and never reaches the 16:8.5
    /// check.
    /// </summary>
    static void GetSceneRate()
    {
        screenRate = ScreenRate.Screen16_9;
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
        // ScreenWidth / 16 is integer division and truncates before the multiply. For 1920 by
        // 1080: 1920 / 16 = 120, times 9 = 1080, difference 0, so the result is 16:9.
        float everyRate = ScreenWidth / 16 * 9;
        if (Mathf.Abs(everyRate - ScreenHeight) < 5)
        {
            screenRate = ScreenRate.Screen16_9;
            return;
        }
        // For 1920 by 1200: 120 times 9 = 1080 fails by 120, then 120 times 10 = 1200 matches.
        everyRate = ScreenWidth / 16 * 10;
        if (Mathf.Abs(everyRate - ScreenHeight) < 5)
        {
            ///16:10 
            ///eg:1920        1200
            screenRate = ScreenRate.Screen16_10;
            return;
        }
        // For 2160 by 1080: 2160 / 16 = 135. That gives 1215 and 1350 for the two earlier checks,
        // both too far, then 135 times 8 = 1080 matches.
        everyRate = ScreenWidth / 16 * 8;
        if (Mathf.Abs(everyRate - ScreenHeight) < 5)
        {
            screenRate = ScreenRate.Screen16_8;
            return;
        }
        // For 2040 by 1080: 2040 / 16 truncates to 127, times 8.5 = 1079.5, which is within 0.5,
        // so 16:8.5 is chosen after the three earlier checks miss by over 60.
        everyRate = ScreenWidth / 16 * 8.5f;
        if (Mathf.Abs(everyRate - ScreenHeight) < 5)
        {
            ///16:8.5
            ///eg:1920            1080
            screenRate = ScreenRate.Screen16_85;
            return;
        }
        // The 19.5f divisor makes this division floating point. For 2436 by 1125: 2436 / 19.5 ≈
        // 124.92, times 9 ≈ 1124.3, within 0.7.
        everyRate = ScreenWidth / 19.5f * 9f;
        if (Mathf.Abs(everyRate - ScreenHeight) < 5)
        {
            ///19.5:9
            ///eg:2432              1125
            screenRate = ScreenRate.Screen195_9;
            return;
        }
        // For 1024 by 768: 1024 / 4 = 256, times 3 = 768. Every earlier ratio gives a height of
        // 576 or less, so none of them matched.
        everyRate = ScreenWidth / 4 * 3;
        if (Mathf.Abs(everyRate - ScreenHeight) < 5)
        {
            ///4:3
            ///eg:1024      768
            screenRate = ScreenRate.Screen4_3;
            return;
        }
        // For 2280 by 1080: 2280 / 19 = 120, times 9 = 1080. The 19.5:9 check just before gives
        // about 1052 and misses by about 28.
        everyRate = ScreenWidth / 19 * 9;
        if (Mathf.Abs(everyRate - ScreenHeight) < 5)
        {
            screenRate = ScreenRate.Screen19_9;
            return;
        }
        // No listed ratio matched. The stored sizes change only when the screen is below 1920 by
        // 1080 on both axes; otherwise the raw screen size is kept.
        screenRate = ScreenRate.ScreenOther;
        if (ScreenWidth < 1920 && ScreenHeight < 1080)
        {
            Debug.Log(ScreenHeight + " " + ScreenWidth);
            int heightOffset = 1080 - ScreenHeight;
            int WidthOffset = 1920 - ScreenWidth;
            //按偏移率大的来
            float scale;
            // Compares how far each axis falls short of 1920 by 1080 and picks one scale factor
            // for both axes, which keeps the screen's own ratio. For 1280 by 600, the width is
            // short by 640 and the height by 480, so scale = 1080 / 600 = 1.8 and the size becomes
            // 2304 by 1080. For 1800 by 700, scale = 1920 / 1800 and the size becomes 1920 by 747.
            if (heightOffset > WidthOffset)
            {
                scale = 1920f / ScreenWidth;
            }
            else
            {
                scale = 1080f / ScreenHeight;
            }
            // Rounds to whole pixels after scaling, e.g. 700 times 1.0667 ≈ 746.7 becomes 747.
            ScreenWidth = Mathf.RoundToInt(ScreenWidth * scale);
            ScreenHeight = Mathf.RoundToInt(ScreenHeight * scale);
        }
    }

    /// <summary>
    /// Maps the detected ratio to a reference canvas size. Each fixed size is also a resolution
    /// that GetSceneRate classifies back into the same case. ScreenOther takes the possibly
    /// rescaled ScreenWidth and ScreenHeight.
    /// </summary>
    static void SetCanvasSize()
    {
        switch (screenRate)
        {
            case ScreenRate.Screen16_10:
                canvasSize = new Vector2(1920, 1200);
                break;
            case ScreenRate.Screen16_8:
                canvasSize = new Vector2(2160, 1080);
                break;
            case ScreenRate.Screen16_85:
                canvasSize = new Vector2(2040, 1080);
                break;
            case ScreenRate.Screen16_9:
                canvasSize = new Vector2(1920, 1080);
                break;
            case ScreenRate.Screen195_9:
                canvasSize = new Vector2(2436, 1125);
                break;
            case ScreenRate.Screen4_3:
                canvasSize = new Vector2(2048, 1536);
                break;
            case ScreenRate.Screen19_9:
                canvasSize = new Vector2(2280, 1080);
                break;
            case ScreenRate.ScreenOther:
                canvasSize = new Vector2(ScreenWidth, ScreenHeight);
                break;
        }
    }
    #endregion

    #region 游戏加载相关
    ///<summary>
    ///图片后缀
    ///</summary>
    public static List<string> listSpriteHouzui = null;
    ///<summary>
    ///声音后缀
    ///</summary>
    public static List<string> listAudioHouzui = null;
    /// <summary>
    /// 会员按钮图片
    /// </summary>
    public static List<Sprite> vipSpriteList = new List<Sprite>();

    /// <summary>
    /// Replaces the list on every call, so references taken from an earlier call keep the old list.
    /// Until this runs, listSpriteHouzui is null. Order is .png then .jpg.
    /// </summary>
    public static void GetSpriteHouzui()
    {
        listSpriteHouzui = new List<string>();
        listSpriteHouzui.Add(".png");
        listSpriteHouzui.Add(".jpg");
    }

    /// <summary>
    /// Works the same way as GetSpriteHouzui: a fresh list on each call, null before the first
    /// call, with .ogg before .mp3.
    /// </summary>
    public static void GetAudioHouzui()
    {
        listAudioHouzui = new List<string>();
        listAudioHouzui.Add(".ogg");
        listAudioHouzui.Add(".mp3");
    }
    /// <summary>
    /// Returns the numbers 0 to max - 1, each exactly once, in random order. For max 3 a possible
    /// result is [2, 0, 1]. Zero or a negative max gives an empty list.
    /// </summary>
    public static List<int> GetRandomList(int max)
    {
        List<int> randoms = new List<int>();
        List<int> results = new List<int>();
        for (int i = 0; i < max; i++)
        {
            randoms.Add(i);
        }
        for (int i = 0; i < max; i++)
        {
            // Unity's integer Random.Range excludes its upper bound, so the index always falls
            // inside the shrinking candidate list.
            var listindex = randoms[UnityEngine.Random.Range(0, randoms.Count)];
            results.Add(listindex);
            // Remove deletes by value. This removes exactly the picked number because every
            // candidate is unique, so no number can be drawn twice.
            randoms.Remove(listindex);
        }
        return results;
    }
    #endregion
}
