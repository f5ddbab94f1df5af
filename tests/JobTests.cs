/*
 * Runs the game through a Play harness and checks the scene after player actions and simulated
 * time. Each test opens Play in a using block, so it is disposed when the test ends. Play.Wait
 * advances time in seconds. WaitFor advances until a condition holds and returns whether it held
 * within the given limit. Capture and Captured collect what is printed to standard output between
 * them. Tests reach the scene's parts through play.scene and the player through play.Player.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of shared/jobs.md, driven by the clicks a player makes.
public class JobTests
{
    static bool[] Stars(Button level)
    {
        // Star1 to Star3 are read as whether each child is active, so a level with two stars reads
        // { true, true, false }.
        return Enumerable.Range(1, 3).Select(k => level.transform.FindChild("Star" + k).gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void MenuCopiesTheSaveLocksUnboughtLevelsAndShowsStars()
    {
        using (Play play = new Play())
        {
            Assert.Equal(Play.Save("{", "{"), File.ReadAllText(play.SaveFile));
            // Of the 50 level buttons, only the first is interactable with a fresh save.
            Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, 49)), play.scene.data.pageButtons.Select(b => b.interactable));
            Assert.Equal(new[] { false, false, false }, Stars(play.scene.data.pageButtons[0]));
            // Click returns the message the click produced; a locked level leaves the main menu
            // open.
            Assert.Equal("Level2 is locked.", play.scene.Click("loadLevel", 2));
            Assert.True(play.Panel("MainMenu").activeSelf);
        }
        // Changing the saved Stars list from [0,0 to [0,2 gives level 2 two stars, shown as its
        // first two star children active.
        using (Play play = new Play(Play.Save("Stars\": [0,0", "Stars\": [0,2")))
            Assert.Equal(new[] { true, true, false }, Stars(play.scene.data.pageButtons[1]));
    }

    [Fact]
    public void LoadLevelClosesTheMenuAndSpawnsTheLevelsBoxes()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            Assert.False(play.Panel("MainMenu").activeSelf);
            Assert.Equal("1", play.Text("LevelNumber"));
            Assert.Equal(3, play.Player.lives);
            // Ten seconds into level 1, the spawner holds four boxes, each named Box1 or Box2.
            play.Wait(10);
            string[] boxes = play.scene.spawner.transform.GetComponentsInChildren<boxMovement>().Select(b => b.name).ToArray();
            Assert.Equal(4, boxes.Length);
            Assert.All(boxes, name => Assert.Contains(name, new[] { "Box1", "Box2" }));
        }
    }

    [Fact]
    public void BoxesRideToTheLaneEndAndTheNextWaitsBehind()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            // A lane counts as waiting when it holds at least two boxes and its second box's step
            // is still 0.
            System.Func<System.Collections.Generic.Queue<GameObject>, bool> waiting = q => q.Count > 1 && q.ElementAt(1).GetComponent<boxMovement>().step == 0;
            Assert.True(play.WaitFor(() => play.scene.queue.lanes.Take(8).Any(waiting), 90));
            GameObject[] lane = play.scene.queue.lanes.Take(8).First(waiting).ToArray();
            Vector3 first = lane[0].transform.position, second = lane[1].transform.position;
            // The front box stops between z 48.5 and 49, and the next trails it by 0.7 to 1 unit
            // on the same x, to one decimal place.
            Assert.InRange(first.z, 48.5f, 49f);
            Assert.InRange(second.z - first.z, 0.7f, 1f);
            Assert.Equal(first.x, second.x, 1);
            // Two more seconds must leave the second box exactly where it was.
            play.Wait(2);
            Assert.Equal(second, lane[1].transform.position);
        }
    }

    [Fact]
    public void CratesSpawnEveryTwoSecondsAndEndAtTheHurdle()
    {
        using (Play play = new Play())
        {
            play.Wait(9);
            lowerBoxMovement[] crates = Object.FindObjectsOfType<lowerBoxMovement>();
            // After nine seconds exactly two crates exist, near x -118 and -106, and they match
            // lowerStartLane in the same order.
            Assert.Equal(new[] { -118f, -106f }, crates.Select(c => (float)System.Math.Round(c.transform.position.x)));
            Assert.Equal(crates.Select(c => c.gameObject), play.scene.queue.lowerStartLane);
        }
    }

    [Fact]
    public void PlayerWalksUntilStoppedWithinBoundsAndTurns()
    {
        using (Play play = new Play())
        {
            characterController player = play.Player;
            player.moveLeft();
            // One second walking left and one stopped leaves x at -194; ten more seconds stop near
            // -135, and ten walking right stop near -205, the two bounds.
            play.Wait(1);
            player.stopMoveLeft();
            play.Wait(1);
            Assert.Equal(-194, player.transform.position.x, 2);
            player.moveLeft();
            play.Wait(10);
            Assert.InRange(player.transform.position.x, -135.01f, -134.6f);
            player.stopMoveLeft();
            player.moveRight();
            play.Wait(10);
            Assert.InRange(player.transform.position.x, -205.4f, -204.99f);
            player.moveUp();
            // moveUp faces 270 degrees about y, and moveDown faces 90.
            Assert.Equal(270, player.transform.localEulerAngles.y);
            player.moveDown();
            Assert.Equal(90, player.transform.localEulerAngles.y);
        }
    }

    [Fact]
    public void PickTakesTheWaitingBoxAndMarksItsLane()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            // WaitingLane is one-based and gives 0 while no lane has a box ready, hence lanes[lane
            // - 1].
            Assert.True(play.WaitFor(() => play.WaitingLane() > 0, 60));
            int lane = play.WaitingLane();
            GameObject box = play.scene.queue.lanes[lane - 1].Peek();
            // Pick returns the picked box's number; only that number's placeholder of the nine
            // turns green, the rest red.
            int number = play.Pick();
            Assert.Same(box, play.Player.holdedBox);
            Assert.DoesNotContain(box, play.scene.queue.lanes[lane - 1]);
            Assert.True(play.Player.holdCharacterObj.activeSelf);
            Assert.Equal(Enumerable.Range(1, 9).Select(k => k == number ? Color.green : Color.red),
                play.Player.placeHolders.Select(p => p.GetComponent<Renderer>().material.GetColor("_Color")));
        }
    }

    [Fact]
    public void DropPlacesTheBoxOnlyOnItsOwnPalletWithRoom()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            int number = play.Pick();
            GameObject box = play.Player.holdedBox;
            // number % 2 + 1 is 1 or 2 and never equals number (1 gives 2, 2 gives 1), so this
            // drop is on a wrong pallet and is refused.
            play.WalkTo(number % 2 + 1);
            play.Player.dropBox();
            Assert.Same(box, play.Player.holdedBox);
            play.WalkTo(number);
            palletManager pallet = play.Player.currentPallet.GetComponent<palletManager>();
            // A fill count of 7 refuses the box. After -1 accepts it, the score is 10, and a
            // second later the count is 0 with the box at the pallet's first position.
            pallet.BoxFillCount = 7;
            play.Player.dropBox();
            Assert.Same(box, play.Player.holdedBox);
            pallet.BoxFillCount = -1;
            play.Player.dropBox();
            Assert.Null(play.Player.holdedBox);
            Assert.Equal("10", play.Text("Score"));
            play.Wait(1);
            Assert.Equal(0, pallet.BoxFillCount);
            Assert.Equal(0, Vector3.Distance(box.transform.position, pallet.positions[0].position), 2);
        }
    }

    [Fact]
    public void BinBoxOnTheBinPalletIsDestroyed()
    {
        using (Play play = new Play())
        {
            // Level 2 is unlocked by the purchase and given 1.1 seconds before it is started.
            play.scene.data.saveDataAfterBuyLevels(2);
            play.Wait(1.1f);
            play.Start(2);
            // Deliver returns the pallet number of each box it hands over; the loop stops at the
            // first delivery to pallet 9.
            while (play.Deliver() != 9)
            {
            }
            GameObject bin = Play.Find(play.scene.pallets, "Pallet9").transform.GetComponentsInChildren<boxMovement>()[0].gameObject;
            // The binned box still exists 1.5 seconds after delivery and is gone by 2.
            play.Wait(1.5f);
            Assert.True(bin);
            play.Wait(0.5f);
            Assert.False(bin);
            palletManager binPallet = Play.Find(play.scene.pallets, "Pallet9").GetComponent<palletManager>();
            GameObject older = new GameObject("BinBox"), newer = new GameObject("BinBox");
            // The older box is gone 2.1 seconds after its throw, while the newer one, 1.1 seconds
            // in, remains until a second later, so each goes about two seconds after its own
            // throw.
            binPallet.throwBoxToBin(older, 9);
            play.Wait(1);
            binPallet.throwBoxToBin(newer, 9);
            play.Wait(1.1f);
            Assert.False(older);
            Assert.True(newer);
            play.Wait(1);
            Assert.False(newer);
        }
    }

    [Fact]
    public void FullPalletIsLiftedAndReplaced()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            // Deliveries go on until the lift has taken a pallet, which holds 7 boxes.
            while (play.scene.lift.boxesLifted == 0)
                play.Deliver();
            GameObject full = play.scene.lift.pallet;
            Assert.Equal(7, full.GetComponent<palletManager>().BoxFillCount);
            // Six seconds later the full pallet is destroyed. A fresh one of the same name stands
            // with a fill count of -1, at its lane's x, with y between 0 and 0.1.
            play.Wait(6);
            Assert.False(full);
            GameObject fresh = play.scene.pallets.transform.FindChild(full.name).gameObject;
            Assert.Equal(-1, fresh.GetComponent<palletManager>().BoxFillCount);
            // Substring(6) takes the number after the six letters of the name, so Pallet9 gives 9.
            Assert.Equal(Scene.LaneX(int.Parse(full.name.Substring(6))), fresh.transform.position.x, 1);
            Assert.InRange(fresh.transform.position.y, 0f, 0.1f);
        }
    }

    [Fact]
    public void ClearingTheLevelShowsTheResultSavesStarsAndPosts()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            play.Capture();
            // Output captured from before the first delivery must hold the banner and leaderboard
            // lines printed by the time the game stops time.
            while (Time.timeScale > 0)
                play.Deliver();
            string output = play.Captured();
            Assert.Equal("EXCELLENT!", play.Text("CompletionComment"));
            Assert.Equal("100%", play.Text("CompletionText"));
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("banner: show", output);
            Assert.Contains("leaderboard LEADERBOARD_LEVELS_CLEARED_ID: score 1", output);
            // Going home shows level 1 with all three stars.
            play.Player.navigateToHome();
            Assert.Equal(new[] { true, true, true }, Stars(play.scene.data.pageButtons[0]));
        }
    }

    [Fact]
    public void NinthBoxOnALaneEndsTheRound()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            // With no player action, a lane reaches nine boxes within the limit of 300, and the
            // game-over panel opens.
            Assert.True(play.WaitFor(() => play.Panel("GameOverPanel").activeSelf, 300));
            Assert.Contains(play.scene.queue.lanes.Take(8), q => q.Count == 9);
            // After 0.3 seconds, the first warning text shows and the lives are down to 2.
            play.Wait(0.3f);
            Assert.Equal("Your First Warning Letter!", play.Text("GameOverText"));
            Assert.Equal("2", play.Text("LivesRemaining"));
            Assert.Equal(0, Time.timeScale);
        }
    }

    [Fact]
    public void PauseRetryNextLevelAndHome()
    {
        // Two levels are bought, so nextLevel can reach level 2.
        using (Play play = new Play(Play.Save("\"levelsBought\": 1", "\"levelsBought\": 2")))
        {
            characterController player = play.Player;
            play.Start(1);
            play.Wait(1);
            // Pausing freezes the first box for a second; calling pauseGame again closes the
            // panel.
            player.pauseGame();
            Vector3 at = play.scene.queue.startLane[0].transform.position;
            play.Wait(1);
            Assert.Equal(at, play.scene.queue.startLane[0].transform.position);
            Assert.Equal("0", play.Text("PauseScore"));
            Assert.Equal("1", play.Text("PauseLevel"));
            player.pauseGame();
            Assert.False(play.Panel("PausePanel").activeSelf);
            // Retrying costs a life: 2 are left, and the third life image is at half alpha.
            player.retryGame();
            Assert.Equal(2, player.lives);
            Assert.Equal(0.5f, player.livesImage[2].color.a);
            // Four seconds after the retry, the spawner has two children.
            play.Wait(4);
            Assert.Equal(2, play.scene.spawner.transform.childCount);
            // Retrying after a finish restores all 3 lives and full alpha.
            player.retryGameAfterFinish();
            Assert.Equal(3, player.lives);
            Assert.Equal(1, player.livesImage[2].color.a);
            player.nextLevel();
            Assert.Equal("2", play.Text("LevelNumber"));
            player.navigateToHome();
            Assert.True(play.Panel("MainMenu").activeSelf);
        }
    }

    [Fact]
    public void PanicHaltsBothBeltsForTenSecondsOncePerLevel()
    {
        using (Play play = new Play())
        {
            play.Start(1);
            play.Wait(1);
            GameObject box = play.scene.queue.startLane[0], crate = play.scene.queue.lowerStartLane[0];
            // Panic freezes both the box and the crate for 9.5 seconds with the spawner held at
            // one child; by 10.5 both move and a second child appears.
            play.scene.spawner.panicActivate();
            Vector3 boxAt = box.transform.position, crateAt = crate.transform.position;
            play.Wait(9.5f);
            Assert.Equal(boxAt, box.transform.position);
            Assert.Equal(crateAt, crate.transform.position);
            Assert.Equal(1, play.scene.spawner.transform.childCount);
            play.Wait(1);
            Assert.NotEqual(boxAt, box.transform.position);
            Assert.NotEqual(crateAt, crate.transform.position);
            Assert.Equal(2, play.scene.spawner.transform.childCount);
            // A second panicActivate in the same level leaves panic false.
            play.scene.spawner.panicActivate();
            Assert.False(play.scene.spawner.panic);
        }
    }

    [Fact]
    public void PurchaseSavesAreReadBackAndUnlock()
    {
        using (Play play = new Play())
        {
            dataManager data = play.scene.data;
            // Five bought levels and bought ads are written to the save file; after 1.1 seconds,
            // the first five buttons are interactable and buyAds is true.
            data.saveDataAfterBuyLevels(5);
            data.savedataAfterBuyAds(true);
            play.Wait(1.1f);
            Assert.Equal(Enumerable.Range(0, 50).Select(i => i < 5), data.pageButtons.Select(b => b.interactable));
            Assert.True(data.buyAds);
            Assert.Contains("\"levelsBought\": 5,\"buyAds\":True", File.ReadAllText(play.SaveFile));
        }
    }

    [Fact]
    public void SensorPrintsWhileSomethingIsWithinTwentyUnitsAbove()
    {
        using (Play play = new Play())
        {
            play.Capture();
            // One frame with the sensor at its starting place prints the message; one frame at
            // (LaneX(1), -21, 55) prints none.
            play.Wait(Scene.Frame);
            Assert.Contains("There is something in front of the object!", play.Captured());
            play.scene.sensor.transform.position = new Vector3(Scene.LaneX(1), -21, 55);
            play.Capture();
            play.Wait(Scene.Frame);
            Assert.DoesNotContain("There is something", play.Captured());
        }
    }
}
