/*
 * Activates the assigned settingPanel object whenever DisPlay is called; nothing here hides it
 * again.
 */
using UnityEngine;

public class ButtonSetting : MonoBehaviour
{
    public GameObject settingPanel;
    // Use this for initialization
    void Start()
    {

    }

    public void DisPlay()
    {
        settingPanel.gameObject.SetActive(true);
    }
}
