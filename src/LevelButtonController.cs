/*
 * Sets up one level-select button. Its level number comes from the GameObject's name, for example
 * "Level_7" gives 7, and is shown in the child LevelText. On each enable, the saved PassedLevels
 * and CurrentLevel decide which sprite the button shows and whether it can be clicked. A click
 * saves the level as ClickedLevel and loads GameScreen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelButtonController : MonoBehaviour
{
    [Header("Sprites")]
    public Sprite Current;
    public Sprite Passed;
    public Sprite Locked;

    [Header("Level Details")]
    public bool isPassed;
    public bool isCurrent;
    public int LevelCount;
    private string LevelName;
    public bool isLocked =true;
    private string GameModeName = GameModeController.GameModes.HillClimbing.ToString();
    private void Awake()
    {
        LevelName = gameObject.name;
        // The name must hold a number after the first underscore, or this parse throws.
        LevelCount = int.Parse(LevelName.Split('_')[1]);
        transform.Find("LevelText").GetComponent<Text>().text = LevelCount.ToString();
    }

    private void OnEnable()
    {
        LevelName = gameObject.name;
        LevelCount = int.Parse(LevelName.Split('_')[1]);

        foreach(string level in PlayerPrefs.GetString(GameModeName + "PassedLevels", string.Empty).Split(','))
        {
            if(level == LevelName)
            {
                isPassed = true;
                break;
            }
        }

        // Level_1 is always a candidate for current, so a fresh save still has one playable
        // button.
        if (PlayerPrefs.GetString(GameModeName + "CurrentLevel", string.Empty) == LevelName || LevelName == "Level_1")
        {
            // A level that is both passed and current shows as passed.
            isCurrent = !isPassed;
        }


        // Example: with PassedLevels ",Level_1,Level_2" and CurrentLevel "Level_3", Level_3 is
        // current and Level_4 is locked.
        isLocked = !isPassed && !isCurrent;

        if (isCurrent)
        {
            GetComponent<Image>().sprite = Current;
            GetComponent<Button>().interactable = true;
        }
        else if(isPassed)
        {
            GetComponent<Image>().sprite = Passed;
            GetComponent<Button>().interactable = true;

        }
        else if(isLocked)
        {
            GetComponent<Image>().sprite = Locked;
            GetComponent<Button>().interactable = false;

        }

        // Clearing first stops a new listener from piling up each time the button is enabled,
        // which would load the scene more than once per click.
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(() => OnButton(GetComponent<Button>().gameObject));


    }

    private void OnButton(GameObject aButton)
    {
        Debug.Log("Seçilen level : " + LevelCount);
        PlayerPrefs.SetInt(GameModeName + "ClickedLevel", LevelCount);
        SceneManager.LoadScene("GameScreen");
    }
}
