/*
 * Binds the attached InputField to the saved player name. When no name is stored, Start first
 * saves the localized "Player" value, then shows the stored name. SetUserName saves the field's
 * current text.
 */
using UnityEngine;
using UnityEngine.UI;
public class InputFieldName : MonoBehaviour
{
    InputField inputName;

    // Use this for initialization
    void Start()
    {
        inputName = GetComponent<InputField>();


        if (!PlayerPrefs.HasKey(Const.PlayerPrefsName))
        {
            PlayerPrefs.SetString(Const.PlayerPrefsName, LocalizationManager.GetInstance.GetValue("Player"));
        }
        inputName.text = PlayerPrefs.GetString(Const.PlayerPrefsName);

    }

    public void SetUserName()
    {
        PlayerPrefs.SetString(Const.PlayerPrefsName, inputName.text);
    }
}
