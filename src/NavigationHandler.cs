using UnityEngine;

/// <summary>
/// Shows each level's stars on its menu button and starts the level whose button is clicked.
/// </summary>
public class NavigationHandler : MonoBehaviour
{
    public dataManager dataM;
    public characterController character;

    /// <summary>
    /// Star1 to Star3 of each level button are active up to that level's star count. The buttons
    /// come from dataManager, since the menu may be hidden when the data is loaded.
    /// </summary>
    public void assignStars()
    {
        for (int i = 1; i <= 50; i++)
        {
            int stars = dataManager.giveStarsOfLevel(i);
            for (int star = 1; star <= 3; star++)
            {
                dataM.pageButtons[i - 1].transform.FindChild("Star" + star).gameObject.SetActive(star <= stars);
            }
        }
    }

    public void loadLevel(int level)
    {
        character.spawnManager.gameLevel = level;
        character.levelNumberLabel.text = level.ToString();
        character.mainMenu.SetActive(false);
        character.retryGameAfterFinish();
    }
}
