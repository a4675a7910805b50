/*
 * Tests the room's dragon controller and the companion controller in a bare scene. Dragon builds
 * the dragon with its animator, agent, bubble child, shoe anchor and four boundary transforms,
 * then activates it. Tests seed Unity's random generator so the chosen action and bubble repeat
 * between runs. They then advance frames and read animator bools, clones and positions. One test
 * drags the dragon with faked mouse input, and another checks the companion's greeting and talk.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    public class DragonRoomTests : World
    {
        /// <summary>
        /// Set by Dragon so the tests can read the dragon's animator bools.
        /// </summary>
        Animator anim;
        /// <summary>The companion's one chat clip (kept, as the game caches its clip lists for the run).</summary>
        static readonly AudioClip Hi = new AudioClip { name = "Hi" };

        /// <summary>The room's dragon with its bubble, eating hint and the room's floors and walls, and the main camera.</summary>
        XiaolongMainController Dragon()
        {
            InstallDatabase();
            MakeAudio();
            Global.isOpenUI = Global.isOpenFuxiUI = Global.isOpenVerificationUI = Global.isDragDragon = Global.isShield = false;
            Make<Camera>("MainCamera").tag = "MainCamera";
            var hint = Make<XiaolongEatRandomController>("EatHint", false);
            hint.gameObject.AddComponent<SpriteRenderer>();
            Wire(hint).gameObject.SetActive(true);
            var dragon = Make<XiaolongMainController>("Xiaolong", false);
            dragon.transform.position = new Vector3(0, 0, 6.5f);
            anim = dragon.gameObject.AddComponent<Animator>();
            dragon.gameObject.AddComponent<NavMeshAgent>();
            dragon.gameObject.AddComponent<XiaolongAnimaController>();
            dragon.gameObject.AddComponent<AudioSource>();
            var bubble = Child(dragon, "Bubblet").AddComponent<XiaolongBubbletController>();
            Child(bubble, "Sprite").AddComponent<SpriteRenderer>();
            dragon.shoes = new[] { Child(dragon, "Shoe").transform };
            // Floor at y -2, upper floor at y 5 and walls at x -8 and 8 bound where the dragon
            // moves and falls.
            dragon.fristFloorPostion = Place(0, -2);
            dragon.twoFloorPostion = Place(0, 5);
            dragon.leftWallPostion = Place(-8, 0);
            dragon.rightWallPostion = Place(8, 0);
            Wire(dragon).gameObject.SetActive(true);
            Frames(1);
            return dragon;
        }

        static Transform Place(float x, float y)
        {
            var t = new GameObject("Bound").transform;
            t.position = new Vector3(x, y, 0);
            return t;
        }

        [Fact]
        public void TheDragonWearsTheUsersOutfitAndPlaysARoomActionWithABubble()
        {
            var dragon = Dragon();
            // Seed 0 fixes the action picked within 105 frames: a wave with the Kitchen bubble.
            Random.InitState(0);
            Frames(105);
            // The outfit read from the database is hat 500 and shoe 502.
            Assert.Equal("500H(Clone)", dragon.head.GetChild(0).name);
            Assert.Equal("502S0(Clone)", dragon.shoes[0].GetChild(0).name);
            Assert.True(anim.GetBool("isWave"));
            var bubble = dragon.GetComponentInChildren<XiaolongBubbletController>();
            Assert.True(bubble.gameObject.activeSelf);
            Assert.Equal("Kitchen", bubble.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void ADraggedDragonFollowsTheFingerAndFallsBackToTheFloor()
        {
            var dragon = Dragon();
            var screen = Camera.main.WorldToScreenPoint(dragon.transform.position);
            Input.SetMousePosition(screen);
            dragon.SendMessage("OnMouseDown");
            // The pointer moves 300 pixels up after the press, and the dragon follows to about y
            // 3.
            Input.SetMousePosition(screen + new Vector3(0, 300, 0));
            Frames(2);
            Assert.True(Global.isDragDragon);
            // A precision of 1 compares to one decimal place.
            Assert.Equal(3f, dragon.transform.position.y, 1);
            dragon.SendMessage("OnMouseUp");
            // After release, 30 frames let the dragon fall below -1.4 towards the floor at -2 and
            // set one of its two landing bools.
            Frames(30);
            Assert.False(Global.isDragDragon);
            Assert.True(dragon.transform.position.y < -1.4f);
            Assert.True(anim.GetBool("isDragEnd1") || anim.GetBool("isDragEnd2"));
        }

        [Fact]
        public void TheCompanionGreetsTalksWhenTappedAndPlaysItsOwnActions()
        {
            InstallDatabase();
            MakeAudio();
            Global.isOpenUI = Global.isOpenFuxiUI = Global.isOpenVerificationUI = false;
            // With isFirstOpenGame set the companion greets first, seen as isHello after two
            // frames.
            Global.isFirstOpenGame = true;
            Global.listItems.Clear();
            Global.NowPower = 100;
            // Registers the clip at the Resources path the companion loads its chat audio from.
            Resources.Register("Audio/TaltanorAI/Random/Hi", Hi);
            // Seed 1 fixes the companion's random choices.
            Random.InitState(1);
            var companion = Make<TaltanorMainController>("Taltanor", false);
            var talk = companion.gameObject.AddComponent<Animator>();
            companion.gameObject.AddComponent<NavMeshAgent>();
            Wire(companion).gameObject.SetActive(true);
            Frames(2);
            Assert.True(talk.GetBool("isHello"));
            Frames(10);
            // A tap is a down then an up; it starts the talk and plays the registered clip.
            companion.SendMessage("OnMouseDown");
            companion.SendMessage("OnMouseUp");
            Frames(2);
            Assert.True(talk.GetBool("isTalk"));
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip == Hi);
            // After 100 more frames the talk has ended and the companion is idle.
            Frames(100);
            Assert.False(talk.GetBool("isTalk"));
            Assert.True(talk.GetBool("isIdle"));
        }
    }
}
