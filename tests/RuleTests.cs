/*
 * Checks single game rules, each in a fresh Play: spawner draws, pallet scoring and the lift, the
 * pusher's stroke, banner calls, the lift's waiting order, level ratings and stars, how a round
 * ends when a lane overflows, lane bounds, save loading and the level cap. Most tests shorten a
 * level by setting counts on currentLevelData or calling game methods directly, then advance time
 * and read texts, panels or fields.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules that the jobs rest on, where a fault would hide.
public class RuleTests
{
    [Fact]
    public void SpawnerDrawsOnlyTypesWithCountsLeftThenRandomBoxes()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            LevelData level = play.scene.spawner.currentLevelData;
            // With box1 at 0, only Box2 and Box7 can be drawn before the random boxes; the names
            // are sorted, so either order passes.
            level.box1Count = 0;
            level.box2Count = 1;
            level.box7Count = 1;
            play.Wait(6.1f);
            Transform spawned = play.scene.spawner.transform;
            Assert.Equal(new[] { "Box2", "Box7" }, new[] { spawned.GetChild(1).name, spawned.GetChild(2).name }.OrderBy(n => n));
            play.Wait(6);
            // Six seconds later the spawner has five children and all three counts read 0.
            Assert.Equal(5, spawned.childCount);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { level.box1Count, level.box2Count, level.box7Count });
        }
    }

    [Theory]
    [InlineData(1, 8, "90")]
    [InlineData(5, 12, "75")]
    public void PalletScoresBySizeAndAsksForTheLiftOnTheLastSlot(int number, int slots, string score)
    {
        using (Play play = new Play())
        {
            palletManager pallet = Play.Find(play.scene.pallets, "Pallet" + number).GetComponent<palletManager>();
            for (int i = 0; i < slots; i++)
            {
                // The lift stays at 0 until the last slot: pallet 1 with 8 boxes scores "90",
                // pallet 5 with 12 scores "75".
                Assert.Equal(0, play.scene.lift.boxesLifted);
                pallet.throwBox(new GameObject("Box" + number), number);
            }
            Assert.Equal(score, play.Text("Score"));
            Assert.Equal(slots, play.scene.lift.boxesLifted);
        }
    }

    [Fact]
    public void PusherTurnsBackBeforeItsEndAndReturns()
    {
        using (Play play = new Play())
        {
            boxPusher pusher = Object.FindObjectsOfType<boxPusher>()[0];
            pusher.Move();
            // Move ends within 2 s, with y between -2.9 and -2.6, so the stroke turns back early;
            // 3 s later y is back at 0.
            Assert.True(play.WaitFor(() => !pusher.move, 2));
            Assert.InRange(pusher.transform.localPosition.y, -2.9f, -2.6f);
            play.Wait(3);
            Assert.InRange(pusher.transform.localPosition.y, -0.01f, 0f);
        }
    }

    [Fact]
    public void BannerIsMadeOnceAndShownEachTime()
    {
        using (Play play = new Play())
        {
            AdsManager ads = Object.FindObjectsOfType<AdsManager>()[0];
            play.Capture();
            ads.ShowAd();
            ads.ShowAd();
            string[] calls = play.Captured().Split('\n').Where(l => l.StartsWith("banner")).ToArray();
            // Two ShowAd calls create the banner once but load and show it each time.
            Assert.Equal(new[] { "banner: create  320x50 Bottom", "banner: load ad", "banner: show", "banner: load ad", "banner: show" }, calls);
        }
    }

    [Fact]
    public void LiftAskedForDuringAnotherWaitsItsTurn()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            play.scene.spawner.currentLevelData.totalBoxes = 32;
            lifter lift = play.scene.lift;
            GameObject first = Play.Find(play.scene.pallets, "Pallet1"), second = Play.Find(play.scene.pallets, "Pallet2");
            GameObject third = Play.Find(play.scene.pallets, "Pallet3"), fourth = Play.Find(play.scene.pallets, "Pallet4");
            // totalBoxes is raised to 32 so that lifting four pallets does not end the level.
            lift.liftPallet(1, first);
            lift.liftPallet(2, second);
            // Only the first pallet is counted; the second waits while the first is lifted.
            Assert.Equal(8, lift.boxesLifted);
            // At 5.8 s the first pallet is already gone but the second is not yet counted; by 6.2
            // s it is, and it is the lift's pallet.
            play.Wait(5.8f);
            Assert.False(first);
            Assert.Equal(8, lift.boxesLifted);
            play.Wait(0.4f);
            Assert.Equal(16, lift.boxesLifted);
            Assert.Same(second, lift.pallet);
            // The third waits 6 s; the fourth, asked for after 5 s, is still moving when that wait ends.
            lift.liftPallet(3, third);
            play.Wait(5);
            Assert.False(second);
            lift.liftPallet(4, fourth);
            play.Wait(1.5f);
            Assert.Same(fourth, lift.pallet);
            Assert.True(play.WaitFor(() => !fourth, 10));
            Assert.Same(third, lift.pallet);
            Assert.True(play.WaitFor(() => !third, 10));
        }
    }

    [Theory]
    [InlineData(1, 3, 0, "EXCELLENT!", "100%", 3)]
    [InlineData(1, 2, 3, "YOUR FIRST WARNING LETTER!", "66%", 3)]
    [InlineData(1, 1, 0, "YOUR SECOND WARNING LETTER!", "33%", 1)]
    [InlineData(1, 0, 0, "YOU ARE FIRED!", "0%", 0)]
    [InlineData(50, 2, 0, "YOU ARE THE KING!", "66%", 2)]
    [InlineData(50, 0, 0, "YOU ARE FIRED!", "0%", 0)]
    public void LevelCompleteRatesLivesLeftAndSavesOnlyBetterStars(int level, int lives, int stored, string comment, string percent, int stars)
    {
        // Sets levelsBought to 50 so level 50 can be started, and sets the first entry of the
        // stored stars array.
        using (Play play = new Play(Play.Save("\"levelsBought\": 1", "\"levelsBought\": 50").Replace("Stars\": [0", "Stars\": [" + stored)))
        {
            play.Start(level);
            play.Player.lives = lives;
            // With totalBoxes 8, one lifted pallet of 8 boxes completes the level.
            play.scene.spawner.currentLevelData.totalBoxes = 8;
            play.scene.lift.liftPallet(1, Play.Find(play.scene.pallets, "Pallet1"));
            Assert.True(play.WaitFor(() => play.Panel("LevelComplete").activeSelf, 10));
            Assert.Equal(comment, play.Text("CompletionComment"));
            Assert.Equal(percent, play.Text("CompletionText"));
            // Reloading shows what was saved: for example 2 lives give 2 stars, but a stored 3
            // stays 3, so only better stars are written.
            play.scene.data.loadData();
            Assert.Equal(stars, dataManager.giveStarsOfLevel(level));
        }
    }

    [Theory]
    [InlineData(3, 1, "Your First Warning Letter!", "GameOverPanel", true)]
    [InlineData(2, 2, "Your Second Warning Letter!", "GameOverPanel", true)]
    [InlineData(1, 1, "You are Fired!", "GameOverPanel", false)]
    [InlineData(3, 3, "Your First Warning Letter!", "RateGamePanel", true)]
    public void NinthQueuedBoxEndsTheRoundByLivesAndLosses(int lives, int loss, string message, string panel, bool retry)
    {
        using (Play play = new Play())
        {
            // gameCount starts at loss - 1, so this round is loss number loss.
            characterController.gameCount = loss - 1;
            play.Player.lives = lives;
            queueManager queue = play.scene.queue;
            for (int i = 0; i < 8; i++)
                queue.AddToQueue(3, new GameObject("Box4"));
            Assert.False(play.Panel(panel).activeSelf);
            play.Capture();
            queue.AddToQueue(3, new GameObject("Box4"));
            play.Wait(0.3f);
            // The banner is shown only when no retry is offered, as in the "You are Fired!" case
            // with 1 life.
            Assert.Equal(!retry, play.Captured().Contains("banner: show"));
            // On the third loss with 3 lives, RateGamePanel appears, while GameOverText still
            // holds the warning.
            Assert.True(play.Panel(panel).activeSelf);
            Assert.Equal(message, Play.Find(play.Panel("GameOverPanel"), "GameOverText").GetComponent<Text>().text);
            Assert.Equal(retry, queue.retryButton.gameObject.activeSelf);
            Assert.Equal(0, Time.timeScale);
        }
    }

    [Fact]
    public void DequeueIgnoresLanesOutOfRange()
    {
        using (Play play = new Play())
        {
            queueManager queue = play.scene.queue;
            queue.AddToQueue(7, new GameObject("Box8"));
            // Indexes 8 and -1 lie outside lanes 0 to 7 and leave the queue untouched.
            queue.DequeueLane(8);
            queue.DequeueLane(-1);
            Assert.Single(queue.lanes[7]);
            queue.DequeueLane(7);
            Assert.Empty(queue.lanes[7]);
        }
    }

    [Fact]
    public void SaveIsReadBackAndLevelsBoughtOnlyRises()
    {
        using (Play play = new Play(Play.Save("\"levelsBought\": 1", "\"levelsBought\": 5")))
        {
            dataManager data = play.scene.data;
            // levelsBought 5 makes only the first five of the 50 page buttons interactable.
            Assert.Equal(Enumerable.Range(0, 50).Select(i => i < 5), data.pageButtons.Select(b => b.interactable));
            data.saveDataForLevelClear(2, 2);
            play.Wait(1.1f);
            Assert.True(data.buyAds);
            Assert.Equal(2, dataManager.giveStarsOfLevel(2));
            Assert.Equal(1, data.levelsCleared);
            // The bundled file is written back unchanged, with levelsBought 1 and no ads bought.
            System.IO.File.WriteAllText(play.SaveFile, Play.Save("{", "{"));
            data.loadData();
            // Loading the lower value keeps levelsBought at 5, while buyAds follows the file and
            // turns false.
            Assert.Equal(5, data.levelsBought);
            Assert.True(data.pageButtons[4].interactable);
            Assert.False(data.buyAds);
        }
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(50, 50)]
    public void NextLevelStopsAtLevelsBoughtAndTheLast(int bought, int level)
    {
        using (Play play = new Play(Play.Save("\"levelsBought\": 1", "\"levelsBought\": " + bought)))
        {
            play.Start(level);
            // At level 2 with two levels bought, and at level 50, nextLevel keeps the same level
            // and the same LevelNumber text.
            play.Player.nextLevel();
            Assert.Equal(level, play.scene.spawner.gameLevel);
            Assert.Equal(level.ToString(), play.Text("LevelNumber"));
        }
    }
}
