/*
 * Tracks boxes on the belts and ends a round when a lane overflows. lanes holds one queue per
 * lane: AddToQueue enqueues, and a ninth box in a lane starts ShowGameOverPanel, while DequeueLane
 * takes the front box off. startLane, endLane and lowerStartLane list belt boxes that other
 * scripts add and remove (lowerBoxMovement adds itself, lifter removes delivered boxes);
 * resetQueue and panicMode walk them. panicMode halts listed boxes and the lower spawner for ten
 * seconds, then restarts both spawners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;

public class queueManager : MonoBehaviour
{
    public int queueLengthLargeBoxes, queueLengthSmallBoxes;
    public Queue<GameObject>[] lanes;
    public List<GameObject> startLane, endLane, lowerStartLane;

    public GameObject GameOverPanel;

    public Text gameOverText;

    public lifter lift;
    public characterController character;
    public Button retryButton;
    public Text livesRemaining;
    public Spawner spawnManager;
    public lowerBeltSpawner lowerSpawnManager;
    public AdsManager adsM;
    public AudioSource audioSource;
    public AudioClip gameOverClip;

    public GameObject rateGamePanel;
    // Use this for initialization
    void Start()
    {
        startLane = new List<GameObject>();
        endLane = new List<GameObject>();
        lowerStartLane = new List<GameObject>();
        // Nine slots, but only indexes 0 to 7 get queues here; DequeueLane and resetQueue also
        // stay within 0 to 7.
        lanes = new Queue<GameObject>[9];
        for (int i = 0; i < 8; i++)
        {
            lanes[i] = new Queue<GameObject>();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AddToQueue(int lane, GameObject box)
    {
        try
        {
            lanes[lane].Enqueue(box);
        }
        catch (UnityException)
        {
            lanes[lane] = new Queue<GameObject>();
            lanes[lane].Enqueue(box);
        }
        Debug.Log("Box Added to queue " + lane + ". Queue Length Now: " + lanes[lane].Count);
        // Count above 8 ends the round: the ninth box queued in one lane starts the game-over
        // sequence.
        if (lanes[lane].Count > 8)
        {
            StartCoroutine(ShowGameOverPanel(lane));
        }
    }

    IEnumerator ShowGameOverPanel(int lane)
    {

        // gameCount is static, so it keeps counting across scene loads; every third loss (3, 6, 9
        // ...) shows the rate-game panel instead of the game-over panel.
        characterController.gameCount++;
        if (characterController.gameCount % 3 == 0)
        {
            // lives is read before this loss is taken off: 3 → first warning, 2 → second, anything
            // else → fired.
            if (character.lives == 3)
            {
                gameOverText.text = "Your First Warning Letter!";
            }
            else if (character.lives == 2)
            {
                gameOverText.text = "Your Second Warning Letter!";
            }
            else
            {
                gameOverText.text = "You are Fired!";
            }
            rateGamePanel.SetActive(true);
        }
        else
        {
            if (character.lives == 3)
            {
                gameOverText.text = "Your First Warning Letter!";
            }
            else if (character.lives == 2)
            {
                gameOverText.text = "Your Second Warning Letter!";
            }
            else
            {
                gameOverText.text = "You are Fired!";
            }
            GameOverPanel.SetActive(true);
        }
        if (PlayerPrefs.GetInt("soundVal") == 1)
        {
            audioSource.PlayOneShot(gameOverClip);
        }
        // Shows the lives left after this loss: lives 3 displays 2.
        livesRemaining.text = (character.lives - 1).ToString();
        spawnManager.gameOver = true;
        spawnManager.StopCoroutine(spawnManager.spawnBox());
        // On the last life an ad is shown and the retry button hidden; otherwise retry stays
        // available.
        if (character.lives == 1)
        {
            adsM.ShowAd();
            retryButton.gameObject.SetActive(false);
        }
        else
        {
            retryButton.gameObject.SetActive(true);
        }
        // The wait comes before timeScale is set to 0, because WaitForSeconds counts scaled time.
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = 0;

    }

    public void DequeueLane(int lane)
    {
        Debug.Log("Sometimes exception here:: " + lane);
        try
        {
            // Only lanes 0 to 7 have queues; other indexes and empty lanes are ignored.
            if (lane >= 0 && lane < 8)
            {
                if (lanes[lane].Count > 0)
                {
                    lanes[lane].Dequeue();
                    // Every box still queued gets step 1.5, the same value panicModeActivated
                    // restores.
                    foreach (var a in lanes[lane])
                    {
                        a.GetComponent<boxMovement>().step = 1.5f;
                    }
                    Debug.Log("Box Removed from queue " + lane + ". Queue Length Now: " + lanes[lane].Count);
                }
            }
        }
        catch (UnityException e)
        {
            Debug.Log("Might be cause:: " + e.ToString());
        }
    }

    public void resetQueue()
    {
        // Empties the queues, then destroys tracked belt objects; the null test skips ones Unity
        // has already destroyed.
        for (int i = 0; i < 8; i++)
        {
            lanes[i].Clear();
        }
        foreach (var g in startLane)
        {
            if (g != null)
                Destroy(g);
        }
        foreach (var g in endLane)
        {
            if (g != null)
                Destroy(g);
        }

        startLane.Clear();
        lowerStartLane.Clear();
    }

    public void panicMode()
    {
        // step 0 freezes each listed box; for lowerBoxMovement, moveSpeed = step × deltaTime × 4
        // becomes 0.
        foreach (var obj in startLane)
        {
            obj.GetComponent<boxMovement>().step = 0;
        }
        foreach (var obj in lowerStartLane)
        {
            obj.GetComponent<lowerBoxMovement>().step = 0f;
        }
        // Ends the lower spawner's self-restarting chain at its next run.
        lowerSpawnManager.panicMode = true;
        StartCoroutine(panicModeActivated());
    }

    IEnumerator panicModeActivated()
    {
        // Panic lasts 10 scaled seconds.
        yield return new WaitForSeconds(10f);
        foreach (var obj in startLane)
        {
            obj.GetComponent<boxMovement>().step = 1.5f;
        }
        foreach (var obj in lowerStartLane)
        {
            obj.GetComponent<lowerBoxMovement>().step = 1.5f;
        }
        // Both panic flags are cleared before the spawn coroutines restart, since
        // lowerBeltSpawner.spawnBox spawns nothing while panicMode is set.
        lowerSpawnManager.panicMode = false;
        spawnManager.panic = false;
        lowerSpawnManager.StartCoroutine(lowerSpawnManager.spawnBox());
        spawnManager.StartCoroutine(spawnManager.spawnBox());
    }
}
