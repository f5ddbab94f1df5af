/*
 * Spawns boxes as children of this object on a timer, drawing box types from the per-type counts
 * in currentLevelData. spawnBox is a coroutine that places one box, waits timeToSpawnNextBox and
 * starts itself again, for as long as neither gameOver nor panic is set. decideBinBoxSpawning runs
 * alongside it and periodically raises binBoxSpawn, which turns the next spawn into a bin box. The
 * reset methods destroy every child box, reload level data, and recompute the bin-box and
 * wrong-box budgets; only resetDataForLevel and loadNextLevelData restart both coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour {

	/// <summary>
	/// Box type n is spawned from boxes[n-1]; the random fallback in spawnBox indexes 0 to 7, so
	/// eight prefabs are expected.
	/// </summary>
	public GameObject[] boxes;
	public GameObject binBox;
	public GameObject retryScreen;
	public GameObject gameOverScreen;
	public float timeToSpawnNextBox;
	public int gameLevel;
	public LevelData currentLevelData;
	/// <summary>
	/// Bin boxes still to come this level, set to gameLevel - 1 on each reset, so level 1 gets
	/// none.
	/// </summary>
	private int binBoxCount;
	private int totalBoxesCount;
	/// <summary>
	/// Remaining budget of boxes that may be flagged wrong; each flagged box takes one.
	/// </summary>
	private int wrongBoxCount;
	/// <summary>
	/// Raised by decideBinBoxSpawning and cleared by spawnBox once the bin box is placed.
	/// </summary>
	public bool binBoxSpawn;
	public bool gameOver;
	public dataManager dataM;
	/// <summary>
	/// Panic uses left; every reset path except clearData and clearDataForRetry sets it back to 1.
	/// </summary>
	public int panicAmount;
	public bool panic;
	public queueManager qManager;
	// Use this for initialization
	void Start () {
		panicAmount = 1;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each round waits 15 + 1.5 * gameLevel seconds, then spends one bin box and starts a new
	/// round. For example, level 3 has binBoxCount 2: flags go up at 19.5 s and 39 s, and the third
	/// round finds the count at 0 and ends. gameOver is checked only before the wait.
	/// </summary>
	IEnumerator decideBinBoxSpawning(){
		if(binBoxCount > 0 && !gameOver){
			yield return new WaitForSeconds(15f + gameLevel*1.5f);
			binBoxSpawn = true;
			binBoxCount--;
			StartCoroutine(decideBinBoxSpawning());
		}
	}
	/// <summary>
	/// The gameOver and panic check runs once per round, so setting either stops spawning only
	/// after the current wait ends.
	/// </summary>
	public IEnumerator spawnBox(){
		if(!gameOver && !panic){
			// Once all eight type counts are at or below zero, spawning goes on without limit,
			// picking any of the eight prefabs at random.
			if(currentLevelData.box1Count <= 0 && 
			   currentLevelData.box2Count <= 0 &&
			   currentLevelData.box3Count <= 0 &&
			   currentLevelData.box4Count <= 0 &&
			   currentLevelData.box5Count <= 0 &&
			   currentLevelData.box6Count <= 0 &&
			   currentLevelData.box7Count <= 0 &&
			   currentLevelData.box8Count <= 0
			){
				GameObject box = (GameObject)Instantiate (boxes [Random.Range(0,8)], transform.position, transform.rotation);
				box.transform.parent = transform;
				// Random.Range with ints excludes the upper bound, so this is a one-in-two chance
				// while wrong boxes remain in the budget.
				if(Random.Range(0,2) == 0 && wrongBoxCount > 0){
					//Make the box wrong
					box.GetComponent<boxMovement>().wrongBox = true;
					wrongBoxCount-=1;
				}else{
					box.GetComponent<boxMovement>().wrongBox = false;
				}
			}else if(binBoxSpawn){
				GameObject box = (GameObject)Instantiate (binBox, transform.position, transform.rotation);
				box.transform.parent = transform;
				binBoxSpawn = false;
				totalBoxesCount++;
			}else{
				// decideBoxToSpawn returns a type from 1 to 8 and has already decremented that
				// type's count.
				GameObject box = (GameObject)Instantiate (boxes[decideBoxToSpawn()-1],transform.position,transform.rotation);
				box.transform.parent = transform;

				Debug.Log ("Box Counts::" + dataManager.giveDataOfLevel(2).box1Count);
				
				if (Random.Range (0, 2) == 0 && wrongBoxCount > 0) {
					//Make the box wrong
					box.GetComponent<boxMovement>().wrongBox = true;
					wrongBoxCount -= 1;
				} else {
					box.GetComponent<boxMovement>().wrongBox = false;
				}
			}
		
			yield return new WaitForSeconds(timeToSpawnNextBox);
			// Started by name, the same way resetDataForLevel and loadNextLevelData start it.
			StartCoroutine("spawnBox");
		}else{
			Debug.Log("Game Over");
		}
		 
	}

	/// <summary>
	/// Finds the highest type whose count is not exactly zero, rolls a type from 1 up to that one,
	/// and rerolls until the roll lands on a type with count 1 or more. Example: box2Count 3 with
	/// every other count 0 takes the first branch, which rolls 1 or 2 and keeps rerolling until it
	/// gets 2; box2Count then drops to 2.
	/// </summary>
	private int decideBoxToSpawn(){
		int box = 0;
		
		totalBoxesCount++;
		if(currentLevelData.box3Count == 0 && currentLevelData.box4Count == 0 &&
		   currentLevelData.box5Count == 0 && currentLevelData.box6Count == 0 && 
		   currentLevelData.box7Count == 0 && currentLevelData.box8Count == 0
		   ){
			box = Random.Range(1,3);
			// spawnBox only calls this while some count is above zero, so inside this branch box1
			// or box2 has stock and the reroll can succeed.
			if(currentLevelData.box1Count > 0 || currentLevelData.box2Count>0){
				while(tellBoxAmount(box) < 1){
					box = Random.Range(1,3);
					Debug.Log("I can stuck here box3 " + box + "Amount " + tellBoxAmount(box));
				}
			}
		}else if(currentLevelData.box4Count == 0 && currentLevelData.box5Count == 0 && 
		         currentLevelData.box6Count == 0 && currentLevelData.box7Count == 0 && 
		         currentLevelData.box8Count == 0){
			box = Random.Range(1,4);
			if(currentLevelData.box1Count > 0 || currentLevelData.box2Count > 0 || currentLevelData.box3Count > 0){
				while(tellBoxAmount(box) < 1){
					box = Random.Range(1,4);
					Debug.Log("I can stuck here box4 " + box + "Amount " + tellBoxAmount(box));
				}
			}
		}else if(currentLevelData.box5Count == 0 && currentLevelData.box6Count == 0 && 
		         currentLevelData.box7Count == 0 && currentLevelData.box8Count == 0){
			box = Random.Range(1,5);
			if(currentLevelData.box1Count > 0 || currentLevelData.box2Count > 0 || currentLevelData.box3Count > 0 
			   || currentLevelData.box4Count > 0){
				while(tellBoxAmount(box) < 1){
					box = Random.Range(1,5);
					Debug.Log("I can stuck here box5 " + box + "Amount " + tellBoxAmount(box));
				}
			}
		}else if(currentLevelData.box6Count == 0 && currentLevelData.box7Count == 0 && 
		         currentLevelData.box8Count == 0){
			box = Random.Range(1,6);
			if(currentLevelData.box1Count > 0 || currentLevelData.box2Count > 0 || currentLevelData.box3Count > 0 
			   || currentLevelData.box4Count > 0 || currentLevelData.box5Count>0){
				while(tellBoxAmount(box) < 1){
					box = Random.Range(1,6);
					Debug.Log("I can stuck here box6 " + box + "Amount " + tellBoxAmount(box));
				}
			}
		}else if(currentLevelData.box7Count == 0 && currentLevelData.box8Count == 0){
			box = Random.Range(1,7);
			if(currentLevelData.box1Count > 0 || currentLevelData.box2Count > 0 || currentLevelData.box3Count > 0 
			   || currentLevelData.box4Count > 0 || currentLevelData.box5Count>0 || currentLevelData.box6Count > 0){
				while(tellBoxAmount(box) < 1){
					box = Random.Range(1,7);
					Debug.Log("I can stuck here box7 " + box + "Amount " + tellBoxAmount(box));
				}
			}
		}else if(currentLevelData.box8Count == 0){
			box = Random.Range(1,8);
			if(currentLevelData.box1Count > 0 || currentLevelData.box2Count > 0 || currentLevelData.box3Count > 0 
			   || currentLevelData.box4Count > 0 || currentLevelData.box5Count>0 || currentLevelData.box6Count > 0
			   || currentLevelData.box7Count>0){
				while(tellBoxAmount(box) < 1){
					box = Random.Range(1,8);
					Debug.Log("I can stuck here box8 " + box + "Amount " + tellBoxAmount(box));
				}
			}
		}else{
			box = Random.Range(1,9);
			if(currentLevelData.box1Count > 0 || currentLevelData.box2Count > 0 || currentLevelData.box3Count > 0 
			   || currentLevelData.box4Count > 0 || currentLevelData.box5Count>0 || currentLevelData.box6Count > 0
			   || currentLevelData.box7Count>0 || currentLevelData.box8Count > 0){
				while(tellBoxAmount(box) < 1){
					box = Random.Range(1,9);
					Debug.Log("I can stuck here else " + box + "Amount " + tellBoxAmount(box));
				}
			}
		}
		
		// The type is consumed here, so a caller must use the returned type exactly once.
		reduceBoxAmountByOne(box);
		
		return box;
	}
	
	/// <summary>
	/// Numbers outside 1 to 8 match no case and change nothing.
	/// </summary>
	private void reduceBoxAmountByOne(int num){
		switch(num){
		case 1:
			currentLevelData.box1Count--;
			break;
		case 2:
			currentLevelData.box2Count--;
			break;
		case 3:
			currentLevelData.box3Count--;
			break;
		case 4:
			currentLevelData.box4Count--;
			break;
		case 5:
			currentLevelData.box5Count--;
			break;
		case 6:
			currentLevelData.box6Count--;
			break;
		case 7:
			currentLevelData.box7Count--;
			break;
		case 8:
			currentLevelData.box8Count--;
			break;
		}
	}
	
	/// <summary>
	/// Returns the current count for type num, or 0 for any number outside 1 to 8, which makes an
	/// invalid roll look empty in the reroll loops.
	/// </summary>
	private int tellBoxAmount(int num){
		int amt = 0;
		switch(num){
		case 1:
			amt = currentLevelData.box1Count;
			break;
		case 2:
			amt = currentLevelData.box2Count;
			break;
		case 3:
			amt = currentLevelData.box3Count;
			break;
		case 4:
			amt = currentLevelData.box4Count;
			break;
		case 5:
			amt = currentLevelData.box5Count;
			break;
		case 6:
			amt = currentLevelData.box6Count;
			break;
		case 7:
			amt = currentLevelData.box7Count;
			break;
		case 8:
			amt = currentLevelData.box8Count;
			break;
		default:
			amt = 0;
			break;
		}
		return amt;
	}

	/// <summary>
	/// Resets for leaving play: besides the shared reset, it deactivates this object, which in
	/// Unity also stops its running coroutines. It does not restart spawning.
	/// </summary>
	public void clearData(){
		for (int i = 0; i < transform.childCount; i++){
			Destroy (transform.GetChild (i).gameObject);
		}
		gameOver = false;
		totalBoxesCount = 0;
		dataM.loadData ();
		currentLevelData = dataManager.giveDataOfLevel (gameLevel);
		binBoxCount = gameLevel - 1;
		// One box in four may be wrong, so 10 total boxes gives 2.
		wrongBoxCount = currentLevelData.totalBoxes / 4;
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Same reset as clearData but leaves the object active and starts no coroutines, and
	/// panicAmount and the queue are left untouched.
	/// </summary>
	public void clearDataForRetry(){
		for (int i = 0; i < transform.childCount; i++){
			Destroy (transform.GetChild (i).gameObject);
		}
		gameOver = false;
		totalBoxesCount = 0;
		dataM.loadData ();
		currentLevelData = dataManager.giveDataOfLevel (gameLevel);
		binBoxCount = gameLevel - 1;
		// Integer division: 7 total boxes gives 1, and fewer than 4 gives none.
		wrongBoxCount = currentLevelData.totalBoxes / 4;
	}
	
	/// <summary>
	/// Full restart of the current level: panic budget, queue, child boxes, level data and budgets,
	/// both screens hidden, then both coroutines started.
	/// </summary>
	public void resetDataForLevel(){
		
		panicAmount = 1;
		qManager.resetQueue();
		for (int i = 0; i < transform.childCount; i++){
			Destroy (transform.GetChild (i).gameObject);
		}
		gameOver = false;
		totalBoxesCount = 0;
		dataM.loadData ();
		currentLevelData = dataManager.giveDataOfLevel (gameLevel);
		binBoxCount = gameLevel - 1;
		wrongBoxCount = currentLevelData.totalBoxes / 4;
		gameOverScreen.SetActive (false);
		retryScreen.SetActive (false);
		// Started before spawnBox; its first flag still comes no earlier than 15 s in.
		StartCoroutine (decideBinBoxSpawning ());
		StartCoroutine ("spawnBox");
	}
	
	/// <summary>
	/// Moves to the next level, then resets the same way resetDataForLevel does, except that
	/// retryScreen is not hidden.
	/// </summary>
	public void loadNextLevelData(){
		panicAmount = 1;
		// The level rises only below 50 and below dataM.levelsBought. For example, at level 5 with
		// levelsBought 5 the same level is reloaded.
		if(gameLevel!=50 && gameLevel < dataM.levelsBought){
			gameLevel++;
		}
		qManager.resetQueue();
		for (int i = 0; i < transform.childCount; i++){
			Destroy (transform.GetChild (i).gameObject);
		}
		gameOver = false;
		totalBoxesCount = 0;
		dataM.loadData ();
		currentLevelData = dataManager.giveDataOfLevel (gameLevel);
		binBoxCount = gameLevel - 1;
		wrongBoxCount = currentLevelData.totalBoxes / 4;
		gameOverScreen.SetActive (false);
		StartCoroutine (decideBinBoxSpawning ());
		StartCoroutine ("spawnBox");
	}
	
	/// <summary>
	/// Does nothing once panicAmount is 0. Otherwise it sets panic, which makes the next spawnBox
	/// round log "Game Over" and end, and hands off to qManager.panicMode.
	/// </summary>
	public void panicActivate(){
		if(panicAmount > 0){
			panic = true;
			panicAmount--;
			qManager.panicMode();
		}
	}
}
