/*
 * Drives one scene-select entry whose sibling position is its scene slot. UpdateBuyImfor reads the
 * unlock flag from DataManager and refreshes the button, the lock mask and the price. BuyScene
 * spends coins to unlock the slot and remembers it. LoadScene opens build index slot + 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SceneBtn : MonoBehaviour
{
    bool isUnlock = false;
    int index;
    void Awake()
    {
        // Sibling order must match DataManager's sceneUnlockImfor and scenePrice arrays; build
        // indices are offset by one.
        index = transform.GetSiblingIndex();
        print(index);
    }

    public void UpdateBuyImfor()
    {
        if (DataManager.Instance.sceneUnlockImfor[index] == 1)
        {
            isUnlock = true;
        }
        else
        {
            isUnlock = false;
        }

        SetUI();
        print(isUnlock);
    }

    void SetUI()
    {
        GetComponent<Button>().enabled = isUnlock;


        transform.Find("mask").gameObject.SetActive(!isUnlock);

        transform.Find("BuyBtn/Text").GetComponent<Text>().text = DataManager.Instance.scenePrice[index].ToString();

        transform.Find("BuyBtn").gameObject.SetActive(!isUnlock);

    }
    public void BuyScene()
    {
        print(index);
        // With too few coins nothing happens; on success, the next launch opens this scene.
        if (DataManager.Instance.coin >= DataManager.Instance.scenePrice[index])
        {
            DataManager.Instance.ChangeCoin(-DataManager.Instance.scenePrice[index]);
            DataManager.Instance.ChangeSceneImfor(index);
            isUnlock = true;
            SetUI();
            PlayerPrefs.SetInt(Const.SceneIndex, index + 1);
            PanelShop.Instance.UpdateSceneUnlockTxt();

        }
    }

    public void LoadScene()
    {
        print("aa");
        SceneManagerSelf.Instance.SetAndLoadScene(index + 1);
    }




}
