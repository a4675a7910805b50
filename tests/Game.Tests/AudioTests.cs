/*
 * Drives the audio manager and the music box frame by frame and judges them by the clip names of
 * the audio sources that are playing. The tests check which sounds overlap, which replace one
 * another and which wait in a queue, and how the background music's volume rises and falls. Every
 * test starts from the audio set up in the constructor. Time is counted only in Frames calls, so
 * the frame counts in the asserts bound how long a clip or a fade may take.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The audio manager's channels and the main scene's music box.</summary>
    public class AudioTests : World
    {
        public AudioTests()
        {
            MakeAudio();
        }

        /// <summary>
        /// Names of the clips on every playing AudioSource, sorted, so the asserts do not depend on
        /// the order in which sources were created or found.
        /// </summary>
        static string[] Playing()
        {
            return Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void TheMusicBoxPlaysTheNextTrackOnATapAndStopsAfterTheLast()
        {
            InstallDatabase();
            var box = new GameObject("MusicBox");
            // The box stays inactive until its clip list and effect child are set, so its
            // components already have them when it becomes active.
            box.SetActive(false);
            box.AddComponent<AudioSource>().loop = true;
            box.AddComponent<Animator>();
            var music = box.AddComponent<MainBGMManager>();
            music.listBGMs = new List<AudioClip> { new AudioClip { name = "bgm0" }, new AudioClip { name = "bgm1" } };
            music.effectObj = Child(music, "effect");
            box.SetActive(true);
            // Two frames after activation the first track, bgm0, is loaded and the animator's
            // isPlay flag is set.
            Frames(2);
            Assert.Equal("bgm0", box.GetComponent<AudioSource>().clip.name);
            Assert.True(box.GetComponent<Animator>().GetBool("isPlay"));
            // A tap is a mouse-down followed by a mouse-up sent as messages; after it the box is
            // expected to move to bgm1 and store index 1 as currentBGM in the game progress.
            box.SendMessage("OnMouseDown");
            box.SendMessage("OnMouseUp");
            Frames(12);
            Assert.Equal("bgm1", box.GetComponent<AudioSource>().clip.name);
            Assert.Equal(1, DataGameProgress.GetGameProgress().currentBGM);
            // A tap on the last of the two tracks stops the source, hides the effect child and
            // stores -1 as currentBGM.
            box.SendMessage("OnMouseDown");
            box.SendMessage("OnMouseUp");
            Frames(2);
            Assert.False(box.GetComponent<AudioSource>().isPlaying || music.effectObj.activeSelf);
            Assert.Equal(-1, DataGameProgress.GetGameProgress().currentBGM);
            // The whole run must log no errors.
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void EffectsOverlapWhileAConflictSoundStopsThePreviousOne()
        {
            // Play lets a and b sound together, while PlayConflict stops the earlier conflict
            // sound, so c is gone once d starts; eleven frames later all of them are expected to
            // have ended.
            AudioManager.Play(Global.GlobalFolder, "a");
            AudioManager.Play(Global.GlobalFolder, "b");
            AudioManager.PlayConflict(Global.GlobalFolder, "c");
            AudioManager.PlayConflict(Global.GlobalFolder, "d");
            Assert.Equal(new[] { "a", "b", "d" }, Playing());
            Frames(11);
            Assert.Empty(Playing());
        }

        [Fact]
        public void QueuedVoicesPlayInTurn()
        {
            // Queued voices play one at a time: after one frame only "one" sounds, and "two"
            // starts within the next ten frames, once "one" is over.
            AudioManager.PlayWaitOrder(Global.GlobalFolder, "one");
            AudioManager.PlayWaitOrder(Global.GlobalFolder, "two");
            Frames(1);
            Assert.Equal(new[] { "one" }, Playing());
            Frames(10);
            Assert.Equal(new[] { "two" }, Playing());
            // With the third argument true, "three" takes over from "two" within one frame instead
            // of waiting its turn.
            AudioManager.PlayWaitOrder(Global.GlobalFolder, "three", true);
            Frames(1);
            Assert.Equal(new[] { "three" }, Playing());
        }

        [Fact]
        public void AVoiceQueuedToClearAfterTheCurrentOnePlaysNext()
        {
            AudioManager.PlayWaitOrder(Global.GlobalFolder, "one");
            AudioManager.PlayWaitOrder(Global.GlobalFolder, "two");
            Frames(1);
            // With true and then false, "three" waits for "one" to end and then plays in place of
            // the queued "two", which never sounds.
            AudioManager.PlayWaitOrder(Global.GlobalFolder, "three", true, false);
            Frames(1);
            Assert.Equal(new[] { "one" }, Playing());
            Frames(10);
            Assert.Equal(new[] { "three" }, Playing());
        }

        [Fact]
        public void TheBackgroundMusicFadesInAndOut()
        {
            // The music uses the single source named AudioBGM, and its volume climbs over frames:
            // 0.05 to 0.2 after one frame, 0.3 to 0.4 after six.
            AudioManager.PlayBGM(Global.GlobalFolder, "bgm");
            var bgm = Object.FindObjectsOfType<AudioSource>().Single(a => a.name == "AudioBGM");
            Frames(1);
            Assert.InRange(bgm.volume, 0.05f, 0.2f);
            Frames(5);
            Assert.InRange(bgm.volume, 0.3f, 0.4f);
            Assert.True(bgm.isPlaying && bgm.loop);
            // An empty folder and name with false fades the music out: still playing one frame
            // later, stopped after five more.
            AudioManager.PlayBGM(string.Empty, string.Empty, false);
            Frames(1);
            Assert.True(bgm.isPlaying);
            Frames(5);
            Assert.False(bgm.isPlaying);
        }

        [Fact]
        public void MusicStartedDuringAFadeOutKeepsPlaying()
        {
            AudioManager.PlayBGM(Global.GlobalFolder, "bgm");
            var bgm = Object.FindObjectsOfType<AudioSource>().Single(a => a.name == "AudioBGM");
            Frames(5);
            AudioManager.PlayBGM(string.Empty, string.Empty, false);
            Frames(1);
            // Starting new music during the fade-out must cancel the fade: ten frames on, the same
            // source plays "next" at full volume again.
            AudioManager.PlayBGM(Global.GlobalFolder, "next");
            Frames(10);
            Assert.True(bgm.isPlaying);
            Assert.Equal("next", bgm.clip.name);
            Assert.InRange(bgm.volume, 0.3f, 0.4f);
        }
    }
}
