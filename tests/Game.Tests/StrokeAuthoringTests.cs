/*
 * Drives MakeManager and RemakeManager through simulated clicks and mouse positions, then reads
 * the saved stroke files back through JsonUtil.GetWordXieData. The constructor points
 * streamingAssetsPath at a fresh folder in the test data directory, which holds a "remake"
 * subfolder. Dispose restores the shipped path, so each test writes only inside its own data
 * directory.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>The stroke authoring tools write the stroke files the writing lesson reads (JsonUtil).</summary>
    public class StrokeAuthoringTests : World, System.IDisposable
    {
        /// <summary>
        /// The shipped path is kept so Dispose can restore it; the remake test also copies its
        /// source file from here.
        /// </summary>
        readonly string shipped = Application.streamingAssetsPath;

        public StrokeAuthoringTests()
        {
            InstallDatabase();
            // CreateDirectory makes ".../StreamingAssets/remake" and returns it; Parent yields the
            // StreamingAssets folder, which becomes the new path.
            Application.streamingAssetsPath = Directory.CreateDirectory(Path.Combine(dataDir, "StreamingAssets/remake")).Parent.FullName;
        }

        /// <summary>The authoring scene: the manager, a clickable stroke image and a point prefab with its close button.</summary>
        MakeManager Maker()
        {
            var m = Wire(Make<MakeManager>(active: false));
            m.imageBihua.gameObject.AddComponent<BihuaButton>();
            m.Point = Prefab<MakePoint>("Point").gameObject;
            Child(m.Point.transform, "close").AddComponent<Button>();
            m.gameObject.SetActive(true);
            return m;
        }

        static void Click(Button b) { b.OnPointerClick(null); }

        static void Point(MakeManager m, float x, float y)
        {
            // The click position comes from the mouse, so the mouse is moved before the stroke
            // image is clicked.
            Input.SetMousePosition(new Vector3(x, y));
            m.imageBihua.GetComponent<BihuaButton>().OnPointerClick(null);
        }

        /// <summary>The stroke file of a word as the writing lesson reads it: points per stroke, then stroke types.</summary>
        static string Written(int id)
        {
            List<int> types;
            var strokes = JsonUtil.GetWordXieData(id, out types);
            // Example: "(10.0, 20.0) (110.0, -3.0);(-50.0, 60.0) | 2,1", with points separated by
            // spaces, strokes by ";", and stroke types after " | ".
            return string.Join(";", strokes.ConvertAll(s => string.Join(" ", s))) + " | " + string.Join(",", types);
        }

        [Fact]
        public void MakeRecordsStrokesAndSavesTheWordsStrokeFile()
        {
            var m = Maker();
            Assert.Equal(8, m.dropdownBihua.options.Count);
            m.textWordID.text = "2";
            m.textBihuaNum.text = "2";
            Click(m.buttonNextBihua);
            Point(m, 10, 20);
            Point(m, 200, 20);
            Point(m, 300, 300);
            var points = m.imageBihua.GetComponentsInChildren<MakePoint>();
            // Point 1 is dragged from (200, 20) to (110.7, -3.9) and is saved as (110.0, -3.0), so
            // the fractions are dropped toward zero.
            points[1].OnPointerDown(null);
            Input.SetMousePosition(new Vector3(110.7f, -3.9f));
            Frames(1);
            points[1].OnPointerUp(null);
            // Closing point 2 removes (300, 300), which leaves the first stroke with two points.
            points[2].GetComponentInChildren<Button>().onClick.Invoke();
            Frames(1);
            // Dropdown index 1 gives stroke type 2 and index 0 gives type 1, as the expected "2,1"
            // shows.
            m.dropdownBihua.value = 1;
            Click(m.buttonBihua);
            Click(m.buttonNextBihua);
            Point(m, -50, 60);
            m.dropdownBihua.value = 0;
            Click(m.buttonBihua);
            Click(m.buttonSave);
            Assert.Equal("(10.0, 20.0) (110.0, -3.0);(-50.0, 60.0) | 2,1", Written(2));
            Assert.Equal(-1, m.index);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void StrokesNeedAStrokeTypeBeforeNextOrSave()
        {
            var m = Maker();
            m.textWordID.text = "3";
            m.textBihuaNum.text = "1";
            Click(m.buttonNextBihua);
            Point(m, 5, 5);
            // No stroke type was set with buttonBihua, so neither save nor next may proceed: no
            // file is written and the index stays 0.
            Click(m.buttonSave);
            Click(m.buttonNextBihua);
            Assert.False(File.Exists(Application.streamingAssetsPath + "/3.json"));
            Assert.Equal(0, m.index);
        }

        [Fact]
        public void RemakeTurnsAStrokeFileIntoLocalPoints()
        {
            // The shipped stroke file of word 1 is copied into the test folder so the loader can
            // read it.
            File.Copy(shipped + "/1.json", Application.streamingAssetsPath + "/1.json");
            var r = Wire(Make<RemakeManager>(active: false));
            r.pointRect = Resources.Load<GameObject>("Make/PointRect");
            r.transform.position = new Vector3(100, 50);
            r.gameObject.SetActive(true);
            r.textID.text = "1";
            r.buttonLoad.onClick.Invoke();
            Assert.EndsWith("转换结束", r.textResult.text);
            // The converted file is read from the "remake" subfolder.
            Application.streamingAssetsPath += "/remake";
            Assert.Equal("(-250.0, -50.0) (-150.0, -50.0) (-50.0, -50.0) (50.0, -50.0) | 1", Written(1));
            Assert.Empty(Debug.errors);
        }

        /// <summary>
        /// This hides World's Dispose and restores the shipped path before the base clean-up runs.
        /// </summary>
        public new void Dispose()
        {
            Application.streamingAssetsPath = shipped;
            base.Dispose();
        }
    }
}
