/*
 * Drives the loading screen between scenes: a scene request goes first to the load scene, and the
 * built loading scene then asks for the chosen scene. It also shows the treasure art, swaps in the
 * dragon's run frame and fills its bar to full over later frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The loading screen between scenes.</summary>
    public class LoadingTests : World
    {
        [Fact]
        public void TheLoadingScreenAsksForTheChosenSceneAndFillsItsBar()
        {
            MakeAudio();
            Global.isFristLoad = false;
            var frame = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            Resources.Register(GlobalResourcesPath.GetCommonImagePath("LoadDragonRun") + "/0", frame);
            // The request lands on the load scene; the chosen scene is asked for only once the
            // loading scene has run a few frames.
            LoadSceneManager.LoadScene("Treasure1");
            Assert.Equal(Global.Scene_Load, SceneManager.requested[SceneManager.requested.Count - 1]);

            var loading = Host.Program.BuildLoadingScene();
            Frames(4);
            Assert.Equal("Treasure1", SceneManager.requested[SceneManager.requested.Count - 1]);
            Assert.True(loading.treasureObj.activeSelf && loading.treasureLightObj.activeSelf);
            Assert.False(loading.kitchenObj.activeSelf);
            Assert.InRange(loading.image_LoadingTreasure.fillAmount, 0.1f, 0.8f);
            Assert.Same(frame, loading.image_RunDragon.sprite);
            // Twelve more frames take the bar from its partial fill after four frames to exactly
            // 1.
            Frames(12);
            Assert.Equal(1f, loading.image_LoadingTreasure.fillAmount);
            Assert.Empty(Debug.errors);
        }
    }
}
