/*
 * Drives the forklift that carries a full pallet away and ends the level. A full pallet calls
 * liftPallet; an idle lifter starts at once, a busy one defers through addQueue. Update eases the
 * lifter out, parents the pallet on arrival, eases back, spawns an empty pallet in the lane, drops
 * the lifted boxes from queueManager.endLane and destroys the old pallet. When boxesLifted reaches
 * the level's totalBoxes, remaining lives grade the run and gotoMainMenu saves stars and freezes
 * time. moveForward and moveBackward are never both set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using System;

public class lifter : MonoBehaviour
{
    /// <summary>
    /// Indexed by zero-based lane (lane number minus one); each entry is where a lift starts and
    /// where it returns.
    /// </summary>
    public Transform[] lanes;
    /// <summary>
    /// Seconds a deferred lift waits: each request arriving while busy adds 6, each delivered
    /// pallet takes 6 off, floored at 0. Two requests during one trip wait 6 and 12 seconds.
    /// </summary>
    public float timeThreshold;
    public float moveSpeed;

    /// <summary>
    /// Zero-based lane of the pallet being carried; also indexes palletPrefabPoints.
    /// </summary>
    int currentLane;
    bool moveForward, moveBackward;
    /// <summary>
    /// Pickup target: the lane's point with z forced to 42.5.
    /// </summary>
    public Vector3 moveTowardPalletPoint;
    public GameObject pallet;
    public GameObject palletPrefab, palletPrefab2, palletParent;
    public Transform[] palletPrefabPoints;
    public int boxCount;
    public GameObject spawner;
    public GameObject levelComplete;
    public Text levelCompletionComment;
    public Text levelCompletionText;
    public characterController character;
    public dataManager dataM;
    /// <summary>
    /// Counted when a lift starts, not when it ends, and reset to 0 in gotoMainMenu.
    /// </summary>
    public int boxesLifted;
    public AdsManager adsM;
    public GameCenter gameCenter;
    public Spawner spawnObj;
    public AudioSource audioSource;
    public AudioClip gameDoneClip;

    /// <summary>
    /// Set by gotoMainMenu so deferred lifts waiting in addQueue do not start after the level ends;
    /// cleared again by each liftPallet call.
    /// </summary>
    public bool gameOver;

    // Use this for initialization
    public queueManager que;
    void Start()
    {
        moveForward = moveBackward = false;
        timeThreshold = 0;
        boxesLifted = 0;
        gameOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        try
        {


            //while the lifter is moving towards the lane
            if (moveForward)
            {
                // Slerp with a Time.deltaTime fraction eases in and never quite lands, which is
                // why arrival is tested by distance below.
                transform.position = Vector3.Slerp(transform.position, moveTowardPalletPoint, Time.deltaTime * moveSpeed);
            }

            //if reached the target position
            if (Vector3.Distance(transform.position, moveTowardPalletPoint) <= 1 && moveForward == true)
            {
                // Within 1 unit of the pickup point the trip reverses; parenting makes the pallet
                // travel back with the lifter.
                moveForward = false;
                moveBackward = true;

                pallet.transform.parent = this.transform;
            }

            //moving towards the exit
            if (moveBackward)
            {
                // Return leg toward the lane's own point; the arrival test below allows 3 units.
                transform.position = Vector3.Slerp(transform.position, lanes[currentLane].transform.position, Time.deltaTime * moveSpeed);
            }

            //placing the pallet at back
            if (Vector3.Distance(transform.position, lanes[currentLane].transform.position) <= 3 && moveBackward == true)
            {
                // Clearing both flags makes the lifter idle, so the next liftPallet or waiting
                // addQueue can start a lift.
                moveForward = false;
                moveBackward = false;

                GameObject newPallet;
                // Lanes 1 to 4 (index 0 to 3) get palletPrefab, the rest palletPrefab2.
                if (currentLane < 4)
                {

                    newPallet = (GameObject)Instantiate(palletPrefab, palletPrefabPoints[currentLane].transform.position,
    Quaternion.identity);

                }
                else
                {
                    newPallet = (GameObject)Instantiate(palletPrefab2, palletPrefabPoints[currentLane].transform.position,
    Quaternion.identity);
                }
                // The name carries the one-based lane number, which palletManager and liftPallet
                // parse; lane index 2 gives Pallet3.
                newPallet.name = "Pallet" + (currentLane + 1);
                newPallet.transform.parent = palletParent.transform;
                // Boxes are children of the pallet, so destroying it destroys them too; removing
                // them from endLane first keeps that list to boxes still in play.
                var boxesOnPallet = pallet.transform.GetComponentsInChildren<boxMovement>();

                foreach (var box in boxesOnPallet)
                {
                    que.endLane.Remove(box.gameObject);

                }
                Destroy(pallet);
                pallet = null;

                // Checked after delivery, so the pallet that brings the count to the total is set
                // down first. With totalBoxes 40, the fifth small pallet (5 × 8) ends the level.
                if (boxesLifted >= spawner.GetComponent<Spawner>().currentLevelData.totalBoxes)
                {
                    adsM.ShowAd();
                    // Remaining lives become the star count and percentage: 3 → 100%, 2 → 66%, 1 →
                    // 33%, anything else → 0% and fired.
                    int live = character.lives;
                    Debug.Log("Completed Boxes");
                    // Level 50 uses its own messages; every other level warns by lives lost.
                    if (spawner.GetComponent<Spawner>().gameLevel == 50)
                    {
                        Debug.Log("Level Complete 50.");
                        if (live == 3)
                        {
                            Debug.Log("Level Complete 50. live 3");
                            levelCompletionComment.text = "YOU ARE THE KING!";
                            levelCompletionText.text = "100%";
                            levelComplete.SetActive(true);
                            StartCoroutine(gotoMainMenu(3));
                        }
                        else if (live == 2)
                        {
                            Debug.Log("Level Complete 50. live 2");
                            levelCompletionComment.text = "YOU ARE THE KING!";
                            levelCompletionText.text = "66%";
                            levelComplete.SetActive(true);
                            StartCoroutine(gotoMainMenu(2));

                        }
                        else if (live == 1)
                        {
                            Debug.Log("Level Complete 50. live 1");
                            levelCompletionComment.text = "YOU ARE THE KING!";
                            levelCompletionText.text = "33%";
                            levelComplete.SetActive(true);
                            StartCoroutine(gotoMainMenu(1));
                        }
                        else
                        {
                            Debug.Log("Level Complete 50. live 0");
                            levelCompletionComment.text = "YOU ARE FIRED!";
                            levelCompletionText.text = "0%";
                            levelComplete.SetActive(true);
                            StartCoroutine(gotoMainMenu(0));
                        }
                    }
                    else
                    {
                        if (live == 3)
                        {
                            Debug.Log("Level Complete <50. live 3");
                            levelCompletionComment.text = "EXCELLENT!";
                            levelCompletionText.text = "100%";
                            levelComplete.SetActive(true);
                            StartCoroutine(gotoMainMenu(3));
                        }
                        else if (live == 2)
                        {
                            Debug.Log("Level Complete <50. live 2");
                            levelCompletionComment.text = "YOUR FIRST WARNING LETTER!";
                            levelCompletionText.text = "66%";
                            levelComplete.SetActive(true);
                            StartCoroutine(gotoMainMenu(2));

                        }
                        else if (live == 1)
                        {
                            Debug.Log("Level Complete <50. live 1");
                            levelCompletionComment.text = "YOUR SECOND WARNING LETTER!";
                            levelCompletionText.text = "33%";
                            levelComplete.SetActive(true);
                            StartCoroutine(gotoMainMenu(1));
                        }
                        else
                        {
                            Debug.Log("Level Complete <50. live 0");
                            levelCompletionComment.text = "YOU ARE FIRED!";
                            levelCompletionText.text = "0%";
                            levelComplete.SetActive(true);
                            StartCoroutine(gotoMainMenu(0));
                        }
                    }

                    // A failed leaderboard post is logged and does not stop the level end.
                    try
                    {
                        gameCenter.postLevelToLeaderBoard(spawnObj.gameLevel);
                    }
                    catch (UnityException connectException)
                    {
                        Debug.Log(connectException.ToString());
                    }
                }
                // Each delivery frees one 6-second slot that liftPallet added for a deferred
                // request.
                timeThreshold -= 6;
                if (timeThreshold < 0)
                {
                    timeThreshold = 0;
                }
            }
        }
        catch (UnityException e)
        {
            Debug.Log(e.ToString());
        }
    }

    public void liftPallet(int lane, GameObject Pallet)
    {
        // Any new request clears the end-of-level flag.
        gameOver = false;
        // Only an idle lifter starts at once; a busy one defers through addQueue.
        if (!moveForward && !moveBackward)
        {
            // lane is one-based, as passed by palletManager.throwBox; lane 3 uses lanes[2].
            currentLane = lane - 1;
            pallet = Pallet;
            // Jumps straight to the lane's point, so each lift starts from the lane it serves.
            transform.position = lanes[lane - 1].transform.position;
            moveTowardPalletPoint = lanes[lane - 1].transform.position;
            moveTowardPalletPoint.z = 42.5f;
            moveForward = true;
            //increasing lifted boxes count
            if (int.Parse(pallet.name.Replace("Pallet", string.Empty)) < 5)
            {
                // Pallet1 to Pallet4 hold 8 boxes, the rest 12; Pallet7 parses to 7 and adds 12.
                boxesLifted += 8;
            }
            else
            {
                boxesLifted += 12;
            }
        }
        else
        {
            // Raised before addQueue starts, so the new coroutine waits the raised value; the
            // first deferred request waits 6 seconds.
            timeThreshold += 6;
            StartCoroutine(addQueue(lane, Pallet));
        }
    }

    /// <summary>
    /// Does the same setup as liftPallet after the wait and once no lift is moving, unless a
    /// finished level has set gameOver meanwhile.
    /// </summary>
    IEnumerator addQueue(int lane, GameObject Pallet)
    {
        // Waits, then polls each frame until the current trip ends; the first waiting request to
        // resume sets moveForward, so the others keep waiting.
        yield return new WaitForSeconds(timeThreshold);
        while (moveForward || moveBackward)
        {
            yield return null;
        }
        // After the level has ended the request is dropped; otherwise the steps match liftPallet's
        // idle branch.
        if (!gameOver)
        {
            currentLane = lane - 1;
            pallet = Pallet;
            transform.position = lanes[lane - 1].transform.position;
            moveTowardPalletPoint = lanes[lane - 1].transform.position;
            moveTowardPalletPoint.z = 42.5f;
            moveForward = true;
            //increasing lifted boxes count
            if (int.Parse(pallet.name.Replace("Pallet", string.Empty)) < 5)
            {
                boxesLifted += 8;
            }
            else
            {
                boxesLifted += 12;
            }

        }
    }

    IEnumerator gotoMainMenu(int stars)
    {
        // Set first so waiting addQueue coroutines drop their lifts.
        gameOver = true;
        Debug.Log("gotoMainMenu() function");
        Debug.Log("gotoMainMenu() function saving data.");
        // Sound plays only when the saved soundVal preference is 1.
        if (PlayerPrefs.GetInt("soundVal") == 1)
        {
            audioSource.PlayOneShot(gameDoneClip);
        }

        // Stars are saved only when better than the stored count: stored 2 and now 3 saves, stored
        // 3 and now 1 keeps 3.
        if (dataManager.giveStarsOfLevel(spawner.GetComponent<Spawner>().gameLevel) < stars)
        {
            dataM.saveDataForLevelClear(spawner.GetComponent<Spawner>().gameLevel, stars);
        }
        Debug.Log("gotoMainMenu() function after saving data.");
        // Freezes gameplay and resets the count for the next level.
        Time.timeScale = 0;
        boxesLifted = 0;
        Debug.Log("gotoMainMenu() function time 0");
        yield return new WaitForSeconds(1f);
    }

    public void mainMenu()
    {
        character.navigateToHome();
    }

}
