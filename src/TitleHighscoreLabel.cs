/*
 * Shows the saved highscore of the first endless level on the title screen. Awake loads that
 * level's data by filename and destroys the label when there is no data or the score is "0".
 * HideTitleHighscore triggers the "hide" animation, and OnFadedOut then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using CylaLin;

public class TitleHighscoreLabel : MonoBehaviour
{
    public static TitleHighscoreLabel instance;

    public Text digitLabel;
    public Animator animatorComponent;

    private void Awake()
    {
        Singleton();
        ProcessPlayerHighscore();
    }

    private void Singleton()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void ProcessPlayerHighscore()
    {
        var levelFilename = LevelsSequence.GetEndlessLevelsSequence()[0].filename;
        var levelSerializableData = EndlessLevelSerializableData.Load(levelFilename);

        // The score is compared as a string, so only the exact text "0" counts as no score.
        if (levelSerializableData != null && levelSerializableData.highscore != "0")
        {
            UpdateLabel(levelSerializableData.highscore);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void UpdateLabel(string _value)
    {
        digitLabel.text = _value;
    }

    public void HideTitleHighscore()
    {
        PlayHidingAndDestroyGameObject();
    }

    private void PlayHidingAndDestroyGameObject()
    {
        animatorComponent.SetTrigger("hide");
    }

    public void OnFadedOut()
    {
        Destroy(gameObject);
    }
}
