/*
 * Keeps the game's save data as one JSON document in persistentDataPath/dataFile.txt, seeding it
 * on first run from the dataFile text asset in Resources. loadData parses it into 50 LevelData
 * entries in the static levelData list, enables level buttons by levelsBought and asks
 * navigationHandler to show stars; the static getters read that list by 1-based level number. Each
 * save method rebuilds the whole document as a string from a fixed speed and box table plus the
 * current stars and flags, overwrites the file and reloads it. loadData must run before any save
 * or getter, since they read levelData.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.UI;

public class dataManager : MonoBehaviour
{
    public NavigationHandler navigationHandler;
    public string fileName;
    public string path;
    /// <summary>
    /// Static, so other scripts read it through giveDataOfLevel and giveStarsOfLevel; every
    /// loadData replaces it with a new list.
    /// </summary>
    public static List<LevelData> levelData;
    public int levelCount;
    /// <summary>
    /// loadData only ever raises this value and never lowers it, so a larger value already in
    /// memory survives a reload.
    /// </summary>
    public int levelsBought;
    public bool buyAds;
    public bool fbShared;
    public bool twitterShared;
    public int levelsCleared;
    public TextAsset data;
    private JSONNode jsonData;
    public Button [] pageButtons;
    // Start is called before the first frame update
    void Start()
    {
        // Buttons are found by the names "Level1" to "Level50" and stored at index number minus
        // one; a missing object makes the GetComponent call throw.
        pageButtons = new Button[50];
        for(int i=1;i<=50;i++)
        {
            pageButtons[i-1] = GameObject.Find("Level" + i).GetComponent<Button>();
        }
        loadData();
         Debug.Log(Application.persistentDataPath);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void loadFile()
     {
        Debug.Log(Application.persistentDataPath);
         // On first run the file does not exist yet, so the Resources asset is parsed and also
         // copied to persistent storage; later runs read that copy, which the save methods
         // overwrite.
         if(!File.Exists(Application.persistentDataPath+ "/dataFile.txt"))
         {
        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform==RuntimePlatform.WindowsEditor)
        {
         path = Application.dataPath + "/StreamingAssets/"+fileName ;
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.dataPath + "/Raw/"+fileName;
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            path = "jar:file://" + Application.dataPath + "!/assets/";
        }
        Debug.Log("firstPath::"+path+"dataFile.txt");
        data = Resources.Load("dataFile", typeof(TextAsset)) as TextAsset;
        File.WriteAllText(Application.persistentDataPath + "/dataFile.txt",data.text);
        jsonData   = JSON.Parse(data.text);       
         }
         else
         {
        jsonData   = JSON.Parse(File.ReadAllText(Application.persistentDataPath +"/dataFile.txt"));           
         }
     }

     void lockButtons()
    {
        // Button index i is enabled when i is below levelsBought, and index 0 is left as set in
        // the scene. Example: levelsBought 5 enables Level2 to Level5 and disables Level6 onward.
        for(int i=1;i<50;i++)
        {
            if(i<levelsBought)
            {
                pageButtons[i].interactable=true;
            }
            else 
            {
                pageButtons[i].interactable=false;
            }
        }
    }


     public void loadData()
     {
        loadFile();
        levelData = new List<LevelData>(50);
        // levelCount is read, but the loop below always builds 50 entries.
        levelCount = jsonData["levelCount"].AsInt; 
        levelsCleared = jsonData["levelsCleared"].AsInt; 
        if(levelsBought<jsonData["levelsBought"].AsInt)
        {
         levelsBought = jsonData["levelsBought"].AsInt; 
        }
        
        buyAds = jsonData["buyAds"].AsBool;
        fbShared = jsonData["fbShared"].AsBool;
        twitterShared = jsonData["twitterShared"].AsBool; 
        string [] boxCount;       
       LevelData obj = new LevelData();
        // Each level needs a levelSpeed number, a boxesCount string and a completedLevelStars
        // value at index i.
        for(int i=0;i<50;i++)
        {
            obj = new LevelData();
             obj.levelSpeed = jsonData["levelSpeed"][i].AsFloat;
             // boxesCount is a comma list of eight counts: "16,8,0,0,0,0,0,0" gives box1Count 16,
             // box2Count 8 and totalBoxes 24. Fewer than eight parts throws
             // IndexOutOfRangeException, and a non-number throws FormatException.
             boxCount = jsonData["boxesCount"][i].Value.Split(new string[] { "," }, StringSplitOptions.None);
             obj.box1Count = int.Parse(boxCount[0]);
             obj.box2Count = int.Parse(boxCount[1]);
             obj.box3Count = int.Parse(boxCount[2]);
             obj.box4Count = int.Parse(boxCount[3]);
             obj.box5Count = int.Parse(boxCount[4]);
             obj.box6Count = int.Parse(boxCount[5]);
             obj.box7Count = int.Parse(boxCount[6]);
             obj.box8Count = int.Parse(boxCount[7]);
             obj.totalBoxes = obj.box1Count+obj.box2Count+obj.box3Count+obj.box4Count+obj.box5Count+obj.box6Count+obj.box7Count+obj.box8Count;
             obj.achievedStars = jsonData["completedLevelStars"][i].AsInt;
             levelData.Add(obj);
        }
        // Buttons and stars are refreshed only after the list is complete, so they see all 50
        // entries.
        lockButtons();
        navigationHandler.assignStars();
     }

     //Call Load Data First
     public static LevelData giveDataOfLevel(int levelNumber)
     {
         // Level numbers start at 1: level 1 reads index 0, so 0 or any number above 50 is out of
         // range.
         return (dataManager.levelData[levelNumber-1]);
     }

     //Call Load Data First
     public static int giveStarsOfLevel(int levelNumber)
     {
         return (dataManager.levelData[levelNumber-1].achievedStars);
     }

     public void saveDataForLevelClear(int gameLevel,int stars)
     {
        // Clearing a level also stores buyAds as true.
        buyAds=true;
        string jsonData=string.Empty;
        jsonData = "{\"levelCount\": \"50\",";
        jsonData = jsonData + "\"levelSpeed\": [";

        // Speed by level is 1 for levels 1 to 10, 1.1 for 11 to 20, 1.2 for 21 to 30, 1.3 for 31
        // to 40, and 1.4 for 41 to 50. The last entry closes the array, so the loop must run
        // exactly 50 times.
        for(int i=0;i<50;i++)
        {
            if(i<10)
            {
                jsonData = jsonData + "1,";
            }
            else if(i<20)
            {
                jsonData = jsonData + "1.1,";
            }
            else if(i<30)
            {
                jsonData = jsonData + "1.2,";
            }
            else if(i<40)
            {
                jsonData = jsonData + "1.3,";
            }
            else if(i<49)
            {
                jsonData = jsonData + "1.4,";
            }
            else
            {
                jsonData = jsonData + "1.4],";
            }
        }

        // A fixed table of 50 box-count strings, one per level, in the form loadData splits; each
        // save method writes the same table, so a change must be made in all three.
        jsonData = jsonData + "\"boxesCount\": [\"8,8,0,0,0,0,0,0\",\"16,8,0,0,0,0,0,0\",\"8,8,8,0,0,0,0,0\",\"16,8,8,0,0,0,0,0\",\"16,8,8,8,0,0,0,0\",\"16,16,8,8,0,0,0,0\",";
        jsonData = jsonData + "\"16,16,16,0,0,0,0,0\",\"16,16,16,8,0,0,0,0\",\"16,16,16,8,12,0,0,0\"";
        jsonData = jsonData + ",\"24,16,16,8,0,0,0,0\",\"24,16,16,8,12,0,0,0\",\"24,16,16,8,12,12,0,0\",\"24,16,16,16,12,0,0,0\",\"24,16,16,16,12,12,0,0\",\"24,16,16,16,24,12,0,0\",";
        jsonData = jsonData + "\"24,16,16,16,12,12,12,0\",\"24,16,16,16,24,12,12,0\",\"24,16,16,16,24,24,12,0\",\"24,16,16,16,24,12,12,12\",\"24,16,16,16,24,24,12,12\",";
        jsonData = jsonData + "\"24,16,16,16,24,12,24,12\",\"24,16,16,16,12,24,24,12\",\"24,16,16,16,24,24,24,12\",\"24,16,16,16,24,24,12,24\",\"24,24,16,16,24,24,24,24\",";
        jsonData = jsonData + "\"24,24,24,16,24,24,24,24\",\"24,24,16,24,24,24,24,24\",\"24,24,24,24,24,24,24,24\",\"24,24,24,24,36,24,24,24\",\"24,24,24,24,24,36,24,24\",";
        jsonData = jsonData + "\"24,24,24,24,36,36,24,24\",\"24,24,24,24,36,36,36,24\",\"24,24,24,24,36,36,24,36\",\"24,24,24,24,36,36,36,36\",\"32,24,24,24,36,36,36,36\",";
        jsonData = jsonData + "\"24,32,24,24,36,36,36,36\",\"32,32,24,24,36,36,36,36\",\"32,24,32,24,36,36,36,36\",\"32,32,32,24,36,36,36,36\",\"32,32,32,32,36,36,36,36\",";
        jsonData = jsonData + "\"32,32,32,32,48,36,36,36\",\"32,32,32,32,48,36,36,36\",\"32,32,32,32,48,48,36,36\",\"32,32,32,32,48,36,48,36\",\"32,32,32,32,48,48,48,36\",";
        jsonData = jsonData + "\"32,32,32,32,48,48,48,48\",\"40,32,32,32,48,48,48,48\",\"32,40,32,32,48,48,48,48\",\"40,32,32,32,48,48,48,48\",\"40,40,40,32,48,48,48,48\"],";

        jsonData = jsonData + "\"completedLevelStars\": [";
        // The cleared level takes the new star value, and every other level copies its current
        // value from levelData; the 50th entry closes the array with "],".
        for(int i=1;i<=50;i++)
        {
            if(i==gameLevel)
            {
            jsonData = jsonData + stars + (i<=49 ? "," : "],");
            }
            else if(i<=49)
            {
            jsonData = jsonData + dataManager.giveStarsOfLevel(i)+ ",";
            }
            else
            {
            jsonData = jsonData + dataManager.giveStarsOfLevel(i)+ "],";
            }
        }
        // The booleans are concatenated through bool.ToString, giving True or False. levelsCleared
        // is stored as the loaded value plus one, so 4 is written as 5.
        jsonData = jsonData + "\"levelsBought\": "+ levelsBought+",\"buyAds\":"+buyAds + ",\"fbShared\": "+fbShared + ",\"twitterShared\": "+twitterShared + ",";
        jsonData = jsonData + "\"levelsCleared\": "+(levelsCleared+1) + "}";

        Debug.Log(jsonData);
        // The whole file is replaced, then reloaded so that levelData and the buttons reflect the
        // saved values.
        File.WriteAllText(Application.persistentDataPath + "/dataFile.txt",jsonData);
        StartCoroutine(loadDataAfterSave());
     }


     /// <summary>
     /// Writes the same document as saveDataForLevelClear, but buyAds comes from the argument and
     /// every level's stars are copied unchanged.
     /// </summary>
     public void savedataAfterBuyAds(bool buy)
     {
        buyAds=buy;
        string jsonData=string.Empty;
        jsonData = "{\"levelCount\": \"50\",";
        jsonData = jsonData + "\"levelSpeed\": [";

        for(int i=0;i<50;i++)
        {
            if(i<10)
            {
                jsonData = jsonData + "1,";
            }
            else if(i<20)
            {
                jsonData = jsonData + "1.1,";
            }
            else if(i<30)
            {
                jsonData = jsonData + "1.2,";
            }
            else if(i<40)
            {
                jsonData = jsonData + "1.3,";
            }
            else if(i<49)
            {
                jsonData = jsonData + "1.4,";
            }
            else
            {
                jsonData = jsonData + "1.4],";
            }
        }

        jsonData = jsonData + "\"boxesCount\": [\"8,8,0,0,0,0,0,0\",\"16,8,0,0,0,0,0,0\",\"8,8,8,0,0,0,0,0\",\"16,8,8,0,0,0,0,0\",\"16,8,8,8,0,0,0,0\",\"16,16,8,8,0,0,0,0\",";
        jsonData = jsonData + "\"16,16,16,0,0,0,0,0\",\"16,16,16,8,0,0,0,0\",\"16,16,16,8,12,0,0,0\"";
        jsonData = jsonData + ",\"24,16,16,8,0,0,0,0\",\"24,16,16,8,12,0,0,0\",\"24,16,16,8,12,12,0,0\",\"24,16,16,16,12,0,0,0\",\"24,16,16,16,12,12,0,0\",\"24,16,16,16,24,12,0,0\",";
        jsonData = jsonData + "\"24,16,16,16,12,12,12,0\",\"24,16,16,16,24,12,12,0\",\"24,16,16,16,24,24,12,0\",\"24,16,16,16,24,12,12,12\",\"24,16,16,16,24,24,12,12\",";
        jsonData = jsonData + "\"24,16,16,16,24,12,24,12\",\"24,16,16,16,12,24,24,12\",\"24,16,16,16,24,24,24,12\",\"24,16,16,16,24,24,12,24\",\"24,24,16,16,24,24,24,24\",";
        jsonData = jsonData + "\"24,24,24,16,24,24,24,24\",\"24,24,16,24,24,24,24,24\",\"24,24,24,24,24,24,24,24\",\"24,24,24,24,36,24,24,24\",\"24,24,24,24,24,36,24,24\",";
        jsonData = jsonData + "\"24,24,24,24,36,36,24,24\",\"24,24,24,24,36,36,36,24\",\"24,24,24,24,36,36,24,36\",\"24,24,24,24,36,36,36,36\",\"32,24,24,24,36,36,36,36\",";
        jsonData = jsonData + "\"24,32,24,24,36,36,36,36\",\"32,32,24,24,36,36,36,36\",\"32,24,32,24,36,36,36,36\",\"32,32,32,24,36,36,36,36\",\"32,32,32,32,36,36,36,36\",";
        jsonData = jsonData + "\"32,32,32,32,48,36,36,36\",\"32,32,32,32,48,36,36,36\",\"32,32,32,32,48,48,36,36\",\"32,32,32,32,48,36,48,36\",\"32,32,32,32,48,48,48,36\",";
        jsonData = jsonData + "\"32,32,32,32,48,48,48,48\",\"40,32,32,32,48,48,48,48\",\"32,40,32,32,48,48,48,48\",\"40,32,32,32,48,48,48,48\",\"40,40,40,32,48,48,48,48\"],";

        jsonData = jsonData + "\"completedLevelStars\": [";
        for(int i=1;i<=50;i++)
        {

            if(i<=49)
            {
            jsonData = jsonData + dataManager.giveStarsOfLevel(i)+ ",";
            }
            else
            {
            jsonData = jsonData + dataManager.giveStarsOfLevel(i)+ "],";
            }
        }

        jsonData = jsonData + "\"levelsBought\": "+ levelsBought+",\"buyAds\":"+buyAds + ",\"fbShared\": "+fbShared + ",\"twitterShared\": "+twitterShared + ",";
        jsonData = jsonData + "\"levelsCleared\": "+(levelsCleared+1) + "}";

        Debug.Log(jsonData);
        File.WriteAllText(Application.persistentDataPath + "/dataFile.txt",jsonData);
        StartCoroutine(loadDataAfterSave());
     }

      /// <summary>
      /// Sets levelsBought before writing, so both the saved file and the following loadData carry
      /// the new count; stars are copied unchanged.
      /// </summary>
      public void saveDataAfterBuyLevels(int buy)
     {
        levelsBought=buy;
        string jsonData=string.Empty;
        jsonData = "{\"levelCount\": \"50\",";
        jsonData = jsonData + "\"levelSpeed\": [";

        for(int i=0;i<50;i++)
        {
            if(i<10)
            {
                jsonData = jsonData + "1,";
            }
            else if(i<20)
            {
                jsonData = jsonData + "1.1,";
            }
            else if(i<30)
            {
                jsonData = jsonData + "1.2,";
            }
            else if(i<40)
            {
                jsonData = jsonData + "1.3,";
            }
            else if(i<49)
            {
                jsonData = jsonData + "1.4,";
            }
            else
            {
                jsonData = jsonData + "1.4],";
            }
        }

        jsonData = jsonData + "\"boxesCount\": [\"8,8,0,0,0,0,0,0\",\"16,8,0,0,0,0,0,0\",\"8,8,8,0,0,0,0,0\",\"16,8,8,0,0,0,0,0\",\"16,8,8,8,0,0,0,0\",\"16,16,8,8,0,0,0,0\",";
        jsonData = jsonData + "\"16,16,16,0,0,0,0,0\",\"16,16,16,8,0,0,0,0\",\"16,16,16,8,12,0,0,0\"";
        jsonData = jsonData + ",\"24,16,16,8,0,0,0,0\",\"24,16,16,8,12,0,0,0\",\"24,16,16,8,12,12,0,0\",\"24,16,16,16,12,0,0,0\",\"24,16,16,16,12,12,0,0\",\"24,16,16,16,24,12,0,0\",";
        jsonData = jsonData + "\"24,16,16,16,12,12,12,0\",\"24,16,16,16,24,12,12,0\",\"24,16,16,16,24,24,12,0\",\"24,16,16,16,24,12,12,12\",\"24,16,16,16,24,24,12,12\",";
        jsonData = jsonData + "\"24,16,16,16,24,12,24,12\",\"24,16,16,16,12,24,24,12\",\"24,16,16,16,24,24,24,12\",\"24,16,16,16,24,24,12,24\",\"24,24,16,16,24,24,24,24\",";
        jsonData = jsonData + "\"24,24,24,16,24,24,24,24\",\"24,24,16,24,24,24,24,24\",\"24,24,24,24,24,24,24,24\",\"24,24,24,24,36,24,24,24\",\"24,24,24,24,24,36,24,24\",";
        jsonData = jsonData + "\"24,24,24,24,36,36,24,24\",\"24,24,24,24,36,36,36,24\",\"24,24,24,24,36,36,24,36\",\"24,24,24,24,36,36,36,36\",\"32,24,24,24,36,36,36,36\",";
        jsonData = jsonData + "\"24,32,24,24,36,36,36,36\",\"32,32,24,24,36,36,36,36\",\"32,24,32,24,36,36,36,36\",\"32,32,32,24,36,36,36,36\",\"32,32,32,32,36,36,36,36\",";
        jsonData = jsonData + "\"32,32,32,32,48,36,36,36\",\"32,32,32,32,48,36,36,36\",\"32,32,32,32,48,48,36,36\",\"32,32,32,32,48,36,48,36\",\"32,32,32,32,48,48,48,36\",";
        jsonData = jsonData + "\"32,32,32,32,48,48,48,48\",\"40,32,32,32,48,48,48,48\",\"32,40,32,32,48,48,48,48\",\"40,32,32,32,48,48,48,48\",\"40,40,40,32,48,48,48,48\"],";

        jsonData = jsonData + "\"completedLevelStars\": [";
        for(int i=1;i<=50;i++)
        {

            if(i<=49)
            {
            jsonData = jsonData + dataManager.giveStarsOfLevel(i)+ ",";
            }
            else
            {
            jsonData = jsonData + dataManager.giveStarsOfLevel(i)+ "],";
            }
        }

        jsonData = jsonData + "\"levelsBought\": "+ levelsBought+",\"buyAds\":"+buyAds + ",\"fbShared\": "+fbShared + ",\"twitterShared\": "+twitterShared + ",";
        jsonData = jsonData + "\"levelsCleared\": "+(levelsCleared+1) + "}";

        Debug.Log(jsonData);
        File.WriteAllText(Application.persistentDataPath + "/dataFile.txt",jsonData);
        StartCoroutine(loadDataAfterSave());
     }

     IEnumerator loadDataAfterSave()
     {
      // Reads the save back at once, so a second save builds on it, and once more a second later.
      loadData();
      yield return new WaitForSeconds(1f);
      loadData();
     }

}
