/*
 * Builds the main scene's handcraft screens from bare game objects and registered prefabs, then
 * plays a manual's clay steps by picking colours, holding the mouse and dragging the finished
 * pieces into place. Handcraft must run first, because it fills the clay and manual fields and the
 * colours array that the other helpers use. ShapeAll wraps Handcraft with opening the manual and
 * shaping every piece. Animator clips advance only when Shape calls Update on them, so how far the
 * shaping gets depends on the frames spent holding the button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ClayTests : MainScene
    {
        UI_ClayManager clay;
        UI_ManualManager manual;
        /// <summary>
        /// Colour buttons filled by Handcraft: red at index 0 and blue at index 1.
        /// </summary>
        readonly Button[] colours = new Button[2];

        /// <summary>The handcraft screens under the hub, with the clay pieces and finished model as prefabs.</summary>
        void Handcraft()
        {
            var hand = Make<UI_HintHandController>("HintHand", false);
            Child(hand, "Hand");
            Child(hand, "Circle").AddComponent<Image>();
            hand.gameObject.SetActive(true);
            foreach (var id in new[] { "1", "2", "3" })
            {
                var piece = Prefab<UI_ClayResultController>("Clay" + id);
                piece.gameObject.AddComponent<Animator>();
                Child(piece, "Mesh").AddComponent<SkinnedMeshRenderer>();
                // Each piece and the finished model are registered under these paths, so Resources
                // lookups by path find the test's objects.
                Resources.Register("Common/Prefab/Clay/" + id, piece.gameObject);
            }
            var model = Prefab<UI_ClayResult>("Model");
            model.gameObject.AddComponent<Animator>();
            model.listRenderers.Add(Child(model, "Body").AddComponent<MeshRenderer>());
            model.listRenderers.Add(Child(model, "Head").AddComponent<MeshRenderer>());
            Resources.Register("Common/Prefab/Clay/1Done", model.gameObject);
            clay = hub.ui_clay = Panel<UI_ClayManager>();
            clay.clayStar = Make<UI_ClayDoneStar>("Star", true, clay.transform);
            for (int i = 0; i < 2; i++)
            {
                var button = Child(clay.transformColorParent, "Colour" + i);
                colours[i] = button.AddComponent<Button>();
                // The inner Colour image holds the colour its button stands for; the assembly test
                // expects these colours on the model's renderers.
                Child(button.transform, "Colour").AddComponent<Image>().color = i == 0 ? Color.red : Color.blue;
                button.AddComponent<UI_ClayButtonColor>();
            }
            manual = hub.ui_Manual = Panel<UI_ManualManager>();
            manual.objManualItem = Prefab<UI_ManualItem>().gameObject;
            Show(clay);
            Show(manual);
        }

        /// <summary>Presses and holds on the clay while its shaping clip plays (the test plays the clips the engine would).</summary>
        void Shape()
        {
            // A short tap comes first and the hold starts only after it is released; the test
            // below shows that a tap alone leaves the clip at time 0.
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.SetMouseButton(0, false);
            Frames(1);
            Input.SetMouseButton(0, true);
            // Fifteen frames with 0.1 s of clip time each, 1.5 s in all, which the tests expect to
            // be enough to finish the shaping clip.
            for (int i = 0; i < 15; i++)
            {
                Frames(1);
                foreach (var clip in clay.GetComponentsInChildren<Animator>()) clip.Update(0.1f);
            }
            Input.SetMouseButton(0, false);
            Frames(1);
        }

        /// <summary>Drags a finished piece by the mouse onto the place the manual gives it.</summary>
        static void Drop(UI_ClayResultController piece, Vector2 to)
        {
            // The mouse starts at the origin and moves by the gap from the piece's local position
            // to the target. For a piece at (10, 20) sent to (50, 80), the mouse moves to (40,
            // 60), and the drag is expected to move the piece by that much.
            var from = piece.transform.localPosition;
            Input.SetMousePosition(Vector3.zero);
            piece.SendMessage("OnMouseDown");
            Input.SetMousePosition(new Vector3(to.x - from.x, to.y - from.y, 0));
            Frames(1);
            piece.SendMessage("OnMouseUp");
        }

        /// <summary>Opens the manual's clay and shapes every piece in the colours picked.</summary>
        UI_ClayResultController[] ShapeAll()
        {
            Handcraft();
            manual.Init();
            // The clay screen is opened through the button of the first manual item, as a player
            // would open it.
            manual.transformParent.GetComponentInChildren<UI_ManualItem>().buttonClick.onClick.Invoke();
            Assert.True(clay.gameObject.activeSelf);
            // One shaping in red, then two in blue; the next test expects two finished pieces from
            // these three calls.
            colours[0].onClick.Invoke();
            Shape();
            colours[1].onClick.Invoke();
            Shape();
            Shape();
            // Ten idle frames let the assemble image appear before the pieces are returned.
            Frames(10);
            Assert.True(clay.imageResultAssemble.gameObject.activeSelf);
            return clay.GetComponentsInChildren<UI_ClayResultController>();
        }

        [Fact]
        public void AManualsClayStepsBuildTheFinishedModel()
        {
            var pieces = ShapeAll();
            Assert.Equal(2, pieces.Length);
            foreach (var piece in pieces) Drop(piece, piece.vecTarget);
            Frames(1);
            var model = clay.GetComponentInChildren<UI_ClayResult>();
            // The model's renderers take the picked colours in order: red on Body, blue on Head.
            Assert.Equal(new[] { Color.red, Color.blue }, model.listRenderers.Select(r => r.material.color));
            Assert.False(clay.imageResultAssemble.gameObject.activeSelf);
            // Once assembled, the pieces are removed and the assemble image is hidden again.
            Assert.Empty(clay.GetComponentsInChildren<UI_ClayResultController>());
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void APieceDroppedAwayFromItsPlaceGoesBack()
        {
            var piece = ShapeAll()[0];
            var start = piece.transform.localPosition;
            // Three hundred units off along x is too far for the piece to be placed, so it stays
            // undone, returns to where it started and no model appears.
            Drop(piece, piece.vecTarget + new Vector2(300, 0));
            Assert.False(piece.isDone);
            Assert.Equal(start, piece.transform.localPosition);
            Assert.Null(clay.GetComponentInChildren<UI_ClayResult>());
        }

        [Fact]
        public void ShapingAdvancesOnlyWhileTheFingerHolds()
        {
            Handcraft();
            // Calling Init with manual clay 1 goes straight to the clay screen, without the
            // manual.
            clay.Init(DataManualClay.GetManualClaysByID(1));
            colours[0].onClick.Invoke();
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.SetMouseButton(0, false);
            Frames(1);
            var clip = clay.GetComponentInChildren<Animator>();
            // Twenty frames of clip updates with the button up must leave the clip at time 0 and
            // no piece finished.
            for (int i = 0; i < 20; i++) { Frames(1); clip.Update(0.1f); }
            Assert.Equal(0f, clip.GetCurrentAnimatorStateInfo(0).normalizedTime);
            Assert.Equal(0, clay.transformClayDoneParent.childCount);
            // A full press-and-hold then finishes exactly one piece.
            Shape();
            Assert.Equal(1, clay.transformClayDoneParent.childCount);
        }
    }
}
