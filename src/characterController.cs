/*
 * Moves the player character along a bounded horizontal track, picks up nearby boxes and drops
 * them on a matching pallet or bin, and handles retry, next-level, home and pause. UI buttons call
 * moveLeft and moveRight and their stop methods, and Update applies the motion each frame while a
 * flag is set. pickBox finds a box with ScanForTargetBox, parents it to holdPoint and records its
 * lane. dropBox then checks that lane against currentPallet, which OnTriggerStay keeps updated.
 * The restart paths share resetBoxesDataInfoAndCounts to clear pallet counts and held-box state
 * before the spawner reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class characterController : MonoBehaviour {
	/// <summary>
	/// Set by moveLeft/moveRight and cleared by their stop methods; Update reads them every frame,
	/// so without a stop call the character keeps moving until it reaches an x bound.
	/// </summary>
	public bool moveLeftCheck = false;
  public bool moveRightCheck = false;
	public bool moveUpCheck = false;
  public bool moveDownCheck = false;
  public bool holdingBox = false;
  public static int gameCount = 0;
  /// <summary>
  /// Update moves by moveVector * moveSpeed * deltaTime per frame; with the initial moveSpeed of 0
  /// nothing moves until a value is set in the inspector.
  /// </summary>
  public Vector3 moveVector;
  public Transform  holdPoint;
  public float moveSpeed = 0f;
  public GameObject moveCharacterObj;
  public GameObject holdCharacterObj;
  public GameObject unholdCharacterObj;
  public Animation animationObj;
  /// <summary>
  /// Indexed by lane minus one for lanes 1 to 9, so it needs at least nine entries; their material
  /// colour marks the target lane.
  /// </summary>
  public GameObject[] placeHolders;
  /// <summary>
  /// Last pallet trigger the character stayed in; the number in its name is compared to the held
  /// box's lane.
  /// </summary>
  public GameObject currentPallet;
  public GameObject holdedBox;
  public GameObject queueObj;
  /// <summary>
  /// Lane of the held box: the number after "Box" in its name, or 9 for a bin item.
  /// </summary>
  private int  boxLaneNo;
  public Color yellowColor;
  /// <summary>
  /// lives is used as an index into livesImage when a life is lost, so livesImage needs an entry
  /// for each index from 0 to 2.
  /// </summary>
  public int lives;
  public Image[] livesImage;
  public Spawner spawnManager;
  public GameObject mainMenu;
  public GameObject gameOver;
  public GameObject HUDLayer;
  public GameObject levelComplete;
  public Joystick joystick;
  public AudioSource audioSource;
  public AudioClip pickUpClip;
  public GameObject pickButton;
  public GameObject dropButton;
  public GameObject pausePanel;
  public Text pausePanelScore;
  public Text puasePanelLevel;
  public GameObject pallet;
  public GameObject lift;
  public Text levelNumberLabel;
  private bool pause;
  private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;
  private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;


  void Start()
  {
    // Resets timeScale to 1 so the scene starts unpaused even if it was left at 0; animationObj is
    // taken from moveCharacterObj, replacing any inspector value.
    Time.timeScale=1;
    animationObj=moveCharacterObj.GetComponent<Animation> ();
    lives = 3;
		pickButton.SetActive(true);
		dropButton.SetActive(false);
    pause=false;
  }

  void Update()
  {
    // Left movement adds moveVector only while x is below -135, and right movement subtracts it
    // only while x is above -205. The bound is checked before the step, so one frame can carry the
    // character slightly past either value.
    if(moveLeftCheck)
    {
    	if(transform.position.x<-135)
     {
      transform.position += moveVector * Time.deltaTime * moveSpeed;
     }
    }
    if(moveRightCheck)
    {
			if(transform.position.x>-205)
			{
      	transform.position -= moveVector * Time.deltaTime * moveSpeed;
			}
    }
  }


	//Methods for Left Right Up Down & Vertical Movement
  public void moveRight()
  {
    // Clears the up/down facing flags so the next pickBox or dropBox call rotates the character
    // again.
    moveUpCheck=false;
    moveDownCheck=false;
		// While a box is held, the drop button is shown instead of the pick button.
		if(holdingBox)
		{
			pickButton.SetActive(false);
			dropButton.SetActive(true);
		}
    // Yaw 0 is used for right, 180 for left, 270 by pickBox and moveUp, and 90 by dropBox and
    // moveDown.
    transform.localEulerAngles=new Vector3(0,0,0);
    animationObj.Play("Walk");
    moveRightCheck = true;   
  }

  public void stopMoveRight()
  {
    animationObj.Stop();
    moveRightCheck =false;
  }

  public void moveLeft()
  {
		if(holdingBox)
		{
			pickButton.SetActive(false);
			dropButton.SetActive(true);
		}
    moveUpCheck=false;
    moveDownCheck=false;
    transform.localEulerAngles=new Vector3(0,180,0);
    animationObj.Play("Walk");
    moveLeftCheck = true;
  }

  public void stopMoveLeft()
   {
     animationObj.Stop();
     moveLeftCheck=false;
   }


   //Pick And Throw Boxes and Checking of Boxes

   public void pickBox()
   {
		 if(holdingBox)
		 {
			 pickButton.SetActive(false);
			 dropButton.SetActive(true);
		 }
     moveDownCheck=false;
    // The up flag stops repeated presses from resetting the rotation; any left, right or down
    // action clears it again.
    if(!moveUpCheck)
    {
      transform.localEulerAngles = new Vector3(0, 270, 0);
      moveUpCheck = true;
    }
    if (!holdingBox)
    {
        // A pickup needs both a box within reach and a pallet recorded by OnTriggerStay; otherwise
        // only a log line is written.
        holdedBox = ScanForTargetBox();
        if (holdedBox != null && currentPallet!=null)
        {
			if(PlayerPrefs.GetInt("soundVal")==1)
			{
				audioSource.PlayOneShot(pickUpClip);
			}	
            holdedBox.transform.position = holdPoint.transform.position;
            holdedBox.transform.parent=holdPoint.transform;
            holdedBox.transform.eulerAngles = new Vector3(270, 180, 270);
            holdCharacterObj.SetActive(true);
            unholdCharacterObj.SetActive(false);
            // The lane comes from the name: "Box3" becomes 3, which lights placeHolders[2] green
            // and the other eight red. Any name containing "Bin" maps to lane 9. A name with other
            // text beside "Box" makes int.Parse throw.
            if(!holdedBox.name.Contains("Bin"))
            {
              boxLaneNo = int.Parse(holdedBox.name.Replace("Box", string.Empty));
            }
            else
            {
              boxLaneNo=9;
            }
            placeHolders[boxLaneNo - 1].GetComponent<Renderer>().material.SetColor("_Color", Color.green);
            for (int i = 0; i < 9; i++)
            {
                if (i != (boxLaneNo - 1))
                {
                    placeHolders[i].GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                }
            }
            // holdingBox is set 0.2 s later by the coroutine, not here.
            StartCoroutine(waitForBoxToPickUp());
            // The pallet name is parsed the same way: "Pallet4" gives 4, which lies inside 1..9,
            // so lane index 3 is dequeued from queueManager.
            if (currentPallet && int.Parse(currentPallet.name.Replace("Pallet", string.Empty)) > 0 && int.Parse(currentPallet.name.Replace("Pallet", string.Empty)) < 10)
            {
                queueObj.GetComponent<queueManager>().DequeueLane(int.Parse(currentPallet.name.Replace("Pallet",string.Empty))-1);
            }
            pickButton.SetActive(false);
            dropButton.SetActive(true);
        }
        else
        {
            Debug.Log("No box to lift.");
        }
    }
  }

	IEnumerator waitForBoxToPickUp()
	{
			yield return new WaitForSeconds(0.2f);
			holdingBox=true;
  }

  public void dropBox()
  {
    // Only UnityException is caught; a FormatException from parsing a name or a
    // NullReferenceException passes to the caller.
    try {
			if(holdingBox)
			{
				pickButton.SetActive(false);
				dropButton.SetActive(true);
			}
		    moveUpCheck = false;
		    if (!moveDownCheck)
		    {
		        transform.localEulerAngles = new Vector3(0, 90,0);
		        moveDownCheck = true;
		    }
		    // There are three outcomes: a box dropped on the pallet whose number equals its lane,
		    // a bin item dropped on pallet 9, or nothing, in which case the box stays held.
		    if(holdingBox && currentPallet && !((holdedBox.name.Contains("Bin"))))
        {
             if(holdingBox && boxLaneNo==(int.Parse(currentPallet.name.Replace("Pallet",string.Empty))))
             {
							 // Capacity depends on the lane: lanes 1 to 4 accept a throw while
							 // BoxFillCount is below 7, and lanes 5 and up while it is below 11.
							 // Example: lane 3 on "Pallet3" with BoxFillCount 6 throws; at 7 the
							 // call does nothing.
							 if(boxLaneNo<5 && currentPallet.GetComponent<palletManager>().BoxFillCount<7)
							 {
									 currentPallet.GetComponent<palletManager>().throwBox(holdedBox,int.Parse(currentPallet.name.Replace("Pallet",string.Empty)));
		               holdedBox = null;
		               holdingBox = false;
		               holdCharacterObj.SetActive(false);
		               unholdCharacterObj.SetActive(true);
									 // The buttons switch back to pick only after 0.75 s, via
									 // waitForBoxToPlace.
									 StartCoroutine(waitForBoxToPlace());
									 if(PlayerPrefs.GetInt("soundVal")==1)
									 {
										audioSource.PlayOneShot(pickUpClip);
									 }
									 placeHolders[boxLaneNo - 1].GetComponent<Renderer>().material.SetColor("_Color", yellowColor);
									 // All nine placeholders return to yellowColor once the box is
									 // gone.
									 for (int i = 0; i < 9; i++)
									 {
											placeHolders[i].GetComponent<Renderer>().material.SetColor("_Color", yellowColor);
									 }
							 }
							 else if(boxLaneNo>4 && currentPallet.GetComponent<palletManager>().BoxFillCount<11)
							 {
								 currentPallet.GetComponent<palletManager>().throwBox(holdedBox,int.Parse(currentPallet.name.Replace("Pallet",string.Empty)));
								 holdedBox = null;
								 holdingBox = false;
								 holdCharacterObj.SetActive(false);
								 unholdCharacterObj.SetActive(true);
								 StartCoroutine(waitForBoxToPlace());
								 if(PlayerPrefs.GetInt("soundVal")==1)
								 {
									 audioSource.PlayOneShot(pickUpClip);
								 }
								 placeHolders[boxLaneNo - 1].GetComponent<Renderer>().material.SetColor("_Color", yellowColor);
								 for (int i = 0; i < 9; i++)
								 {
										placeHolders[i].GetComponent<Renderer>().material.SetColor("_Color", yellowColor);
								 }
							 }
		         }
		    }
        else if(holdingBox && currentPallet && (boxLaneNo==(int.Parse(currentPallet.name.Replace("Pallet",string.Empty)))))
        {
             // Reached only for a bin item on the pallet numbered 9; the buttons are restored at
             // once here, unlike the 0.75 s delay above.
             currentPallet.GetComponent<palletManager>().throwBoxToBin(holdedBox,9);
             holdedBox = null;
             holdingBox = false;
             holdCharacterObj.SetActive(false);
             unholdCharacterObj.SetActive(true);
						 pickButton.SetActive(true);
						 dropButton.SetActive(false);
						 for (int i = 0; i < 9; i++)
						 {
								placeHolders[i].GetComponent<Renderer>().material.SetColor("_Color", yellowColor);
						 }
        }
      } catch (UnityException e)
    {
        Debug.Log(e.ToString());
      }
  }

	/// <summary>
	/// Runs on scaled time, so it stalls while pauseGame holds timeScale at 0.
	/// </summary>
	IEnumerator waitForBoxToPlace(){
		yield return new WaitForSeconds(0.75f);
		pickButton.SetActive(true);
		dropButton.SetActive(false);
	}

  public void moveUp()
  {
    // moveUp and moveDown only set facing and flags; Update never reads the up/down flags, so they
    // cause no translation.
    moveDownCheck = false;
    if (!moveUpCheck)
    {
        transform.localEulerAngles = new Vector3(0, 270, 0);
        moveUpCheck = true;
    }
  }

  public void moveDown()
  {
    moveUpCheck = false;
    if (!moveDownCheck)
    {
       transform.localEulerAngles =  new Vector3(0, 90, 0);
        moveDownCheck = true;
    }
  }

  GameObject ScanForTargetBox()
  {
    // Returns the first collider within radius 4 whose name contains "Box" and whose
    // boxMovement.step is 0, so each such object needs a boxMovement component. When several
    // qualify, the order of the OverlapSphere results decides which one is returned.
    Collider[] colliderObj = Physics.OverlapSphere(transform.position, 4f);
    for (int i = 0; i < colliderObj.Length; i++)
    {
        if (colliderObj[i].gameObject.name.Contains("Box") && colliderObj[i].gameObject.GetComponent<boxMovement>().step==0)
        {
            return colliderObj[i].gameObject;
        }
    }
    return null;
  }

	void OnTriggerStay(Collider colObj)
	{
			// Nothing in this class clears currentPallet, so it keeps the last pallet the
			// character stood in.
			if(colObj.gameObject.name.Contains("Pallet"))
			{
				currentPallet=colObj.gameObject;
			}
	}

  public void retryGame()
  {
     moveLeftCheck=false;
     moveRightCheck=false;
     pausePanelScore.text="0";
     Time.timeScale=1;
     pause=false;
     pausePanel.SetActive(false);
     // Pallet and held-box state are cleared before the spawner is cleared, re-enabled and reset
     // for the same level.
     resetBoxesDataInfoAndCounts();
     spawnManager.clearData();
     queueObj.GetComponent<queueManager>().resetQueue();
     // Costs a life: lives goes from 3 to 2 and livesImage[2] has its alpha halved, leaving the
     // other images unchanged.
     lives--;
     livesImage[lives].color=new Color(livesImage[lives].color.r,livesImage[lives].color.g,livesImage[lives].color.b,livesImage[lives].color.a/2f);
     spawnManager.gameObject.SetActive(true);
     spawnManager.resetDataForLevel();
  }

  /// <summary>
  /// Full restart after game over: lives go back to 3 and all three life images get alpha 1 again,
  /// undoing the halving done by retryGame.
  /// </summary>
  public void retryGameAfterFinish()
  {
     moveLeftCheck=false;
     moveRightCheck=false;
     pausePanelScore.text="0";
     resetBoxesDataInfoAndCounts();
     spawnManager.clearData();
     lives=3;
     queueObj.GetComponent<queueManager>().resetQueue();
     livesImage[0].color=new Color(livesImage[0].color.r,livesImage[0].color.g,livesImage[0].color.b,1);
     livesImage[1].color=new Color(livesImage[1].color.r,livesImage[1].color.g,livesImage[1].color.b,1);
     livesImage[2].color=new Color(livesImage[2].color.r,livesImage[2].color.g,livesImage[2].color.b,1);
     spawnManager.gameObject.SetActive(true);
     spawnManager.resetDataForLevel();
     holdingBox=false;
		 Time.timeScale=1;
  }

  /// <summary>
  /// Lives are kept; the label is read after loadNextLevelData so it shows the new gameLevel.
  /// </summary>
  public void nextLevel()
  {
    moveLeftCheck=false;
    moveRightCheck=false;
    pausePanelScore.text="0";
    Time.timeScale=1;
    resetBoxesDataInfoAndCounts();
    spawnManager.clearData();
    queueObj.GetComponent<queueManager>().resetQueue();
    spawnManager.gameObject.SetActive(true);
    spawnManager.loadNextLevelData();
    levelNumberLabel.text = spawnManager.gameLevel.ToString();
  }

  /// <summary>
  /// Returns to the main menu with lives reset to 3, but does not reactivate the spawner as the
  /// retry and next-level paths do.
  /// </summary>
  public void navigateToHome()
  {
     moveLeftCheck=false;
     moveRightCheck=false;
     pausePanelScore.text="0";
     Time.timeScale=1;
     pause=false;
     pausePanel.SetActive(false);
     resetBoxesDataInfoAndCounts();
     lives=3;
     spawnManager.clearData();
     mainMenu.SetActive(true);
     gameOver.SetActive(false);
     levelComplete.SetActive(false);
  }

  public void pauseGame()
  {
    // Toggles pause. A timeScale of 0 freezes Update movement, because deltaTime becomes 0, and
    // also stalls the WaitForSeconds coroutines; the score shown is copied from the object tagged
    // "scoreLabel".
    if(pause)
    {
      pause=!pause;
      pausePanel.SetActive(false);
      Time.timeScale=1;
    }
    else
    {
      pause=!pause;
      pausePanel.SetActive(true);
      pausePanelScore.text = GameObject.FindGameObjectWithTag("scoreLabel").GetComponent<Text>().text;
      puasePanelLevel.text = spawnManager.gameLevel.ToString();
      Time.timeScale=0;
    }
  }

  void resetBoxesDataInfoAndCounts()
  {
    moveLeftCheck=false;
    moveRightCheck=false;
    pausePanelScore.text="0";
    // Every child of pallet must carry a palletManager; BoxFillCount is set to -1 and any pending
    // throw is cleared.
    for(int i=0;i<pallet.transform.childCount;i++)
    {
        pallet.transform.GetChild(i).GetComponent<palletManager>().BoxFillCount=-1;
        pallet.transform.GetChild(i).GetComponent<palletManager>().boxToThrow=null;
        pallet.transform.GetChild(i).GetComponent<palletManager>().throwBoxToPos=false;
    }
    lift.GetComponent<lifter>().boxesLifted=0;
    holdedBox = null;
    holdingBox = false;
    holdCharacterObj.SetActive(false);
    unholdCharacterObj.SetActive(true);
    pickButton.SetActive(true);
    dropButton.SetActive(false);
  }
}
