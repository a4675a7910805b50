/*
 * Changes scenes in two steps through a loading scene. The static LoadScene runs in the old scene:
 * it stops audio, empties the ResourcesManager caches, stores the target in a static field and
 * opens Global.Scene_Load. The LoadSceneManager in that loading scene then runs Start. Start loads
 * the stored scene asynchronously, resets Global UI flags and animates one of two loading views
 * until the load completes and Unity switches scenes. The treasure view is used for
 * Global.Scene_Main and for any name containing "Treasure"; the kitchen view is used for the rest.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadSceneManager : MonoBehaviour {
    /// <summary>
    /// Static so the name survives the switch into the loading scene. Start reads it and throws if
    /// LoadScene was never called.
    /// </summary>
    private static string nextSceneName;
    public GameObject treasureObj;
    public Image image_RunDragon;
    public Image image_LoadingTreasure;
    public GameObject treasureLightObj;
    public GameObject mainLightObj;
    public GameObject kitchenObj;
    public Image image_Dragon;
    public Image image_Loading;

    public CanvasScaler canvasScaler;

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName"></param>
    public static void LoadScene(string sceneName)
    {
        LogManager.Clear();
        // Restores normal time so that Time.deltaTime, which scales with timeScale, can drive the
        // loading animations even when the caller had paused the game.
        Time.timeScale = 1;
        AudioManager.StopAudio(true, true, true, true);

        ResourcesManager.ClearAudio();
        ResourcesManager.ClearObject();
        ResourcesManager.ClearSprite();
        ResourcesManager.ClearTexture();
        // Runs after the caches are replaced, so the assets they held have lost those references
        // and can be unloaded.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        nextSceneName = sceneName;
        Global.isInParentCentre = sceneName.Equals(Global.Scene_ParentCentre);

        // Only the loading scene is opened here; Start loads the target scene once the loading
        // scene is running.
        SceneManager.LoadSceneAsync(Global.Scene_Load);
    }
    /// <summary>
    /// 加载界面显示
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // Both views start hidden. On the very first load the kitchen view is shown in addition to
        // whichever view the target scene picks.
        kitchenObj.SetActive(false);
        treasureObj.SetActive(false);

        image_LoadingTreasure.fillAmount = 0;
        image_Loading.fillAmount = 0;

        if (Global.isFristLoad)
        {
            kitchenObj.SetActive(true);
        }

        if (nextSceneName.IndexOf("Treasure") != -1 || nextSceneName.Equals(Global.Scene_Main))
        {
            treasureObj.SetActive(true);
        }
        else
        {
            kitchenObj.SetActive(true);
        }

        canvasScaler.referenceResolution = Global.canvasSize;

        // The load starts at once with scene activation left on, so Unity switches to the target
        // scene by itself when it finishes.
        AsyncOperation ao = SceneManager.LoadSceneAsync(nextSceneName);
        yield return new WaitForEndOfFrame();

        Global.isOpenFuxiUI = false;
        Global.isOpenUI = false;
        Global.isOpenVerificationUI = false;
        Global.isCanRest = true;
        Global.isDragFood = false;

        // The first load plays the LoadingDragon frames on the kitchen view until ao.isDone.
        // Because the load is complete by then, the while loops in the branches below exit at once
        // and only choose which objects and lights are active. Later loads skip this block.
        if (Global.isFristLoad)
        {
            Global.isFristLoad = false;

            string loadingDragonPath = GlobalResourcesPath.GetCommonImagePath("LoadingDragon");
            List<Sprite> list_spriteDragon = ResourcesManager.LoadSpriteList(loadingDragonPath);
            if (list_spriteDragon != null && list_spriteDragon.Count > 0)
            {
                // The sprite advances when the summed deltaTime exceeds 0.06 s. At 60 fps (about
                // 0.0167 s a frame) the sum first passes 0.06 on the fourth frame (0.0667), so
                // each sprite stays up for four frames. The index wraps to 0 after the last
                // sprite.
                float _time = 0;
                float _timeMax = 0.06f;
                int index = 0;
                while (!ao.isDone)
                {
                    _time += Time.deltaTime;
                    if (_time > _timeMax)
                    {
                        _time = 0;
                        image_Dragon.sprite = list_spriteDragon[index];

                        index++;
                        if (index >= list_spriteDragon.Count)
                        {
                            index = 0;
                        }
                    }

                    // AsyncOperation.progress only reaches 0.9 while the scene is loading. The bar
                    // therefore follows progress up to 0.9 and then grows by deltaTime each frame,
                    // and Image clamps fillAmount at 1.
                    if (image_Loading.fillAmount >= 0.9f)
                    {
                        image_Loading.fillAmount += Time.deltaTime;
                    }
                    else
                    {
                        image_Loading.fillAmount = ao.progress;
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        if (nextSceneName.IndexOf("Treasure") != -1 || nextSceneName.Equals(Global.Scene_Main))
        {
            treasureObj.SetActive(true);
            // Global.Scene_Main gets the main light; every other treasure scene gets the treasure
            // light.
            if (nextSceneName.Equals(Global.Scene_Main))
            {
                treasureLightObj.SetActive(false);
                mainLightObj.SetActive(true);
            }
            else
            {
                treasureLightObj.SetActive(true);
                mainLightObj.SetActive(false);
            }


            string dragonRunPath = GlobalResourcesPath.GetCommonImagePath("LoadDragonRun");
            List<Sprite> list_spriteDragon = ResourcesManager.LoadSpriteList(dragonRunPath);
            string taltanorRunPath = GlobalResourcesPath.GetCommonImagePath("LoadTaltanorRun");
            List<Sprite> list_spriteTaltanor = ResourcesManager.LoadSpriteList(taltanorRunPath);
            // The Taltanor index is kept in step but no image shows it, and if that list is null or
            // empty the modulo check throws.
            if (list_spriteDragon != null && list_spriteDragon.Count > 0)
            {
                float _time = 0;
                // This runs at twice the rate of the kitchen animation: at 60 fps the 0.03 s
                // threshold is passed every second frame (0.0333).
                float _timeMax = 0.03f;
                int indexTaltanor = 0;
                int indexDragon = 0;
                while (!ao.isDone)
                {
                    _time += Time.deltaTime;
                    if (_time > _timeMax)
                    {
                        _time = 0;
                        image_RunDragon.sprite = list_spriteDragon[indexDragon];

                        indexTaltanor++;
                        if (indexTaltanor >= list_spriteTaltanor.Count)
                        {
                            indexTaltanor = 0;
                        }
                        indexDragon++;
                        if (indexDragon >= list_spriteDragon.Count)
                        {
                            indexDragon = 0;
                        }
                    }

                    // This bar stops following progress at 0.8 rather than 0.9, so its last fifth
                    // grows with time alone.
                    if (image_LoadingTreasure.fillAmount >= 0.8f)
                    {
                        image_LoadingTreasure.fillAmount += Time.deltaTime;
                    }
                    else
                    {
                        image_LoadingTreasure.fillAmount = ao.progress;
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        else
        {
            // The kitchen view covers all other scenes, using the same 0.06 s frame timing and 0.9
            // switch-over as the first-load block.
            kitchenObj.SetActive(true);

            string loadingDragonPath = GlobalResourcesPath.GetCommonImagePath("LoadingDragon");
            List<Sprite> list_spriteDragon = ResourcesManager.LoadSpriteList(loadingDragonPath);
            if (list_spriteDragon != null && list_spriteDragon.Count > 0)
            {
                float _time = 0;
                float _timeMax = 0.06f;
                int index = 0;
                while (!ao.isDone)
                {
                    _time += Time.deltaTime;
                    if (_time > _timeMax)
                    {
                        _time = 0;
                        image_Dragon.sprite = list_spriteDragon[index];

                        index++;
                        if (index >= list_spriteDragon.Count)
                        {
                            index = 0;
                        }
                    }

                    if (image_Loading.fillAmount >= 0.9f)
                    {
                        image_Loading.fillAmount += Time.deltaTime;
                    }
                    else
                    {
                        image_Loading.fillAmount = ao.progress;
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }

}
