/*
 * Survives scene loads and opens the last chosen scene at launch. Start loads the build index
 * stored in PlayerPrefs, or stores and loads index 1 when none is saved. SetAndLoadScene records
 * the index before loading it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneManagerSelf : Singleton<SceneManagerSelf>
{
    public string defultTxtChinese;
    public string defultTxtEnglish;
    public string defultTxtJapanese;
    public string ShareUrl;
    public string RateUrl;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        if (!PlayerPrefs.HasKey(Const.SceneIndex))
        {
            SetAndLoadScene(1);
        }
        else
        {
            LoadScene(PlayerPrefs.GetInt(Const.SceneIndex));
        }
    }
    public void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }
    public void SetAndLoadScene(int index)
    {
        PlayerPrefs.SetInt(Const.SceneIndex, index);
        LoadScene(index);
    }
}
