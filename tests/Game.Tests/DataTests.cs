/*
 * Checks the data readers and writers against a fresh copy of Braravo.db. The areas covered are
 * word order and learn times, prop counts, the daily random pick, rest settings, stored enum
 * values and the companion's random actions. Each test calls the Service and Data statics directly
 * and reads back what they stored, so every expected value follows from the seeded rows of the
 * installed database. One test also writes a row through its own SQLite connection to check how a
 * reader treats incomplete data.
 */
using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the jobs rest on in the Data*/Service* readers and writers of Braravo.db.</summary>
    public class DataTests : World
    {
        public DataTests()
        {
            // xUnit builds a new instance for each test, so every test runs on a database
            // installed anew.
            InstallDatabase();
        }

        static void Recent(string stored)
        {
            // Times are stored as strings; the value passes when, once parsed, it lies within the
            // last minute and not in the future.
            Assert.InRange(DateTime.Now - DateTime.Parse(stored), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void TheNextWordIsTheFirstUnlearnedBySortAndLearnAndReviewTimesAreKept()
        {
            Assert.Equal(1, ServiceWord.GetLastWord().sort);
            // Learning sort 2 first still leaves sort 1 as the next word, because the next word is
            // the lowest unlearned sort.
            ServiceWord.ModifyWordLearntime(ServiceWord.GetWordBySort(2).id);
            Assert.Equal(1, ServiceWord.GetLastWord().sort);
            ServiceWord.ModifyWordLearntime(ServiceWord.GetWordBySort(1).id);
            ServiceWord.ModifyWordReviewtime(ServiceWord.GetWordBySort(1).id);
            // With 1 and 2 learnt, the next word skips to sort 3.
            Assert.Equal(3, ServiceWord.GetLastWord().sort);
            Assert.Equal(2, ServiceWord.GetLearnWordCount());
            Assert.Equal(1, ServiceWord.GetReviewWordCount());
            Recent(ServiceWord.GetWordBySort(1).learntime);
            Recent(ServiceWord.GetWordBySort(1).reviewtime);
        }

        [Fact]
        public void PropsAreAddedAndSpentAndARowSpentToZeroGoes()
        {
            // Prop 12 has no row yet, so +2 creates one with 2; prop 25 starts at 20, so -5 leaves
            // 15.
            DataUserProps.ModifyUserItem(12, 2);
            DataUserProps.ModifyUserItem(25, -5);
            Assert.Equal(2, DataUserProps.GetUserItemByprops_id(12, 1).Num);
            Assert.Equal(15, DataUserProps.GetUserItemByprops_id(25, 1).Num);
            // Taking the last 15 brings prop 25 to zero, and the row is removed rather than kept
            // at 0, so the reader returns null.
            DataUserProps.ModifyUserItem(25, -15);
            Assert.Null(DataUserProps.GetUserItemByprops_id(25, 1));
            var banana = DataUserProps.GetUserItems().Single(p => p.Props.id == 12);
            Assert.Equal("香蕉", banana.Props.name);
            Assert.Equal(ItemType.Food, banana.Props.itemtype);
        }

        [Fact]
        public void TheDailyPickIsKeptByDateSoItRollsOverOnTheNextDay()
        {
            var afternoon = new DateTime(2024, 3, 5, 14, 30, 0);
            ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Poetry, 7, afternoon);
            // The overload without an id keeps id 7 and sets isView; UpdateRandomInfoIsView clears
            // it again further down.
            ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Poetry);
            var pick = ServiceRandomInfo.GetRandomInfoByType(VideoType.Poetry);
            Assert.Equal(7, pick.currentID);
            Assert.True(pick.isView);
            // These two bounds need intervalDay above the gap to 23:30 and at most the gap to the
            // next day's 08:00; with lastDate at midnight those gaps are 0.98 and 1.33 days.
            Assert.True((afternoon.AddHours(9) - pick.lastDate).TotalDays < pick.intervalDay);
            Assert.True((afternoon.Date.AddDays(1).AddHours(8) - pick.lastDate).TotalDays >= pick.intervalDay);
            ServiceRandomInfo.UpdateRandomInfoIsView((int)VideoType.Poetry);
            Assert.False(ServiceRandomInfo.GetRandomInfoByType(VideoType.Poetry).isView);
        }

        [Fact]
        public void RestSettingsAreSavedAndReadBack()
        {
            DataUserSetting.SetUserSetting(new UserSetting { UseInterval = (int)IntervalType.ONEHOUR, Uptime = "21:30", Sleeptime = "06:45" });
            DataUserSetting.SetResting("12:10");
            var s = DataUserSetting.GetUserSetting();
            // IntervalType.ONEHOUR is stored as 3; comparing one object array checks all four
            // fields in one assertion.
            Assert.Equal(new object[] { 3, "21:30", "06:45", "12:10" }, new object[] { s.UseInterval, s.Uptime, s.Sleeptime, s.PauseTime });
        }

        /// <summary>Stored enum names and numbers parse to the right members as the readers do it.</summary>
        [Fact]
        public void StoredEnumNamesAndNumbersMapToTheirMembers()
        {
            var randoms = ServiceDragonRandom.GetAllDragonRandom();
            // Bubble names are stored as text and parse to members in row order.
            Assert.Equal(new[] { BubbletUIType.ToyBox, BubbletUIType.Kitchen }, randoms.Select(r => r.bubblename).ToArray());
            Assert.Equal(DragonRandomType.EventAnima, randoms[1].randomtype);
            Assert.All(randoms, r => Assert.Equal(BubbletType.OpenUI, r.bubbletype));
            Assert.All(randoms, r => Assert.NotNull(r.list_extend));
            var models = ServiceModelInfo.GetModelByAscription(0);
            Assert.Equal(new[] { ModelTypeFunctionExtend.BookShelf, ModelTypeFunctionExtend.ClothRoom },
                models.Select(m => GlobalEnums.GetModelTypeFunctionExtendByString(m.modelTypeExtend)).ToArray());
            // One id per item type, with id -1 reading as HollowToys.
            Assert.Equal(new[] { ItemType.Food, ItemType.Use, ItemType.Head, ItemType.Shoes, ItemType.Toy, ItemType.HollowToys },
                new[] { 10, 40, 500, 502, 29, -1 }.Select(id => DataItem.GetItemByID(id).itemtype).ToArray());
        }

        [Fact]
        public void ACompanionActionWithNoStepIsLeftOutAndTheOthersLoad()
        {
            // The using block closes this connection before the reader opens its own.
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(dataDir, "Braravo.db")))
            {
                db.Open();
                var add = db.CreateCommand();
                // Action 3 has no matching step rows; the reader leaves it out instead of failing,
                // and loads 1 and 2 with one step each.
                add.CommandText = "insert into taltanorrandoms values(3,'发呆',0)";
                add.ExecuteNonQuery();
            }
            var randoms = ServiceTaltanorRandom.GetAllRandoms();
            Assert.Equal(new[] { 1, 2 }, randoms.Select(r => r.id).OrderBy(i => i));
            Assert.Equal(new[] { "isIdle", "isTalk" }, randoms.OrderBy(r => r.id).Select(r => r.listExtends.Single().animaName));
        }
    }
}
