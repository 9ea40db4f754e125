/*
 * On Awake, replaces the sibling Text component's text with the localized value for key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour {
    public string key = string.Empty;

    void Awake()
    {
        GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue(key);
    }
    
}
