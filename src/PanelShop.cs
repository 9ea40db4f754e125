/*
 * Drives the shop panel, a singleton with a spinner tab and a scene tab. On enable it takes the
 * button containers from UIEvent, sets each spinner button's face and locked or unlocked state,
 * fills both unlock counters and opens the spinner tab. ShowMessageBox shows one spinner's
 * requirement and stores its index in openIndex. BuySpinner and TrySpinner later act on that
 * index, so the box must be opened before either runs. Opening the scene tab refreshes every
 * SceneBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelShop : Singleton<PanelShop> {

    public GameObject messageBox;
    public GameObject spinnerUnlockTxt, sceneUnlockTxt;
    /// <summary>
    /// This is a sibling index under spinnerBtnParent and also an index into targetData.
    /// ShowMessageBox sets it, and the buy and try handlers read it.
    /// </summary>
    public int openIndex;
    Transform spinnerBtnParent, sceneBtnParent;
    int unlockSpinnerCount, unlockSceneCount;

    /// <summary>
    /// The parents must be fetched first because every call below uses them. Init runs before the
    /// counter so the count reflects the isUnlock flags it just set.
    /// </summary>
    void OnEnable()
    {
        spinnerBtnParent = Singleton<UIEvent>.Instance.spinnerBtnParent;
        sceneBtnParent = Singleton<UIEvent>.Instance.sceneBtnParent;

        SpinnerBtnImforInit();
        UpdateSpinnerUnlockTxt();
        UpdateSceneUnlockTxt();
        ShowShopImfor(true);

    }

    /// <summary>
    /// Price is optional and is checked for null. Mask is assumed to exist, because Find returning
    /// null would throw on .gameObject.
    /// </summary>
    public void UpdateBuySpinnerUI(Transform spinner, bool hasBuy)
    {
        spinner.Find("Mask").gameObject.SetActive(!hasBuy);
        if (spinner.Find("Price") != null)
        {
            spinner.Find("Price").gameObject.SetActive(!hasBuy);
        }
    }

    public void SpinnerBtnImforInit()
    {
        // Index i is used in spinnerFaces and targetData, so both need at least childCount
        // entries.
        int buttonCount = spinnerBtnParent.childCount;
        for (int i = 0; i < buttonCount; i++)
        {
            spinnerBtnParent.GetChild(i).Find("Image").GetComponent<Image>().sprite = Singleton<PlayerManager>.Instance.spinnerFaces[i];

            // Three index ranges pick the unlock rule: [coinStartIndex, levelStartIndex) is bought
            // with coins, [levelStartIndex, winStartIndex) is gated by level, and winStartIndex
            // onward by win count. With starts 3, 6 and 9, button 4 is a coin spinner, 7 a level
            // one and 10 a win one. Buttons below coinStartIndex only get their sprite here.
            if(i>=Singleton<UIEvent>.Instance.coinStartIndex && i < Singleton<UIEvent>.Instance.levelStartIndex)
            {
                // UpdateUnlockImfor is called on each coin-range index, and the button's isUnlock
                // flag is read right after it.
                Singleton<UIEvent>.Instance.UpdateUnlockImfor();
                if(spinnerBtnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock)
                {
                    UpdateBuySpinnerUI(spinnerBtnParent.GetChild(i), true);
                }
                else
                {
                    UpdateBuySpinnerUI(spinnerBtnParent.GetChild(i), false);
                }
            }


            if(i>=Singleton<UIEvent>.Instance.levelStartIndex && i < Singleton<UIEvent>.Instance.winStartIndex)
            {
                // The mask shows the fraction still missing. The spinner unlocks once level
                // reaches targetData[i].
                UpdatePercent(spinnerBtnParent.GetChild(i).Find("Mask").GetComponent<Image>(), Singleton<DataManager>.Instance.level, Singleton<DataManager>.Instance.targetData[i]);
                spinnerBtnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock = Singleton<DataManager>.Instance.level >= Singleton<DataManager>.Instance.targetData[i];
            }

            if (i >= Singleton<UIEvent>.Instance.winStartIndex )
            {
                UpdatePercent(spinnerBtnParent.GetChild(i).Find("Mask").GetComponent<Image>(), Singleton<DataManager>.Instance.winCount , Singleton<DataManager>.Instance.targetData[i] );
                spinnerBtnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock = Singleton<DataManager>.Instance.winCount >= Singleton<DataManager>.Instance.targetData[i];
            }

        }
    }

    public void UpdateSpinnerUnlockTxt()
    {
        int buttonCount = spinnerBtnParent.childCount;
        unlockSpinnerCount = 0;
        for (int i = 0; i < buttonCount; i++)
        {
            if(spinnerBtnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock)
            {
                unlockSpinnerCount++;
            }
        }
        // The result reads as unlocked over total buttons, for example "5/12".
        spinnerUnlockTxt.GetComponent<Text>().text = unlockSpinnerCount + "/" + buttonCount;
    }

    public void UpdateSceneUnlockTxt()
    {
        // A scene counts as unlocked only when its entry equals exactly 1. Any other value counts
        // as locked.
        int allSceneCount = Singleton<DataManager>.Instance.sceneUnlockImfor.Length;
        unlockSceneCount = 0;
        for (int i = 0; i < Singleton<DataManager>.Instance.sceneUnlockImfor.Length; i++)
        {
            if (Singleton<DataManager>.Instance.sceneUnlockImfor[i] == 1)
            {
                unlockSceneCount++;
            }
        }
        sceneUnlockTxt.GetComponent<Text>().text = unlockSceneCount + "/" + allSceneCount;
    }

    public void OnSpinnerBtnClick()
    {
        ShowShopImfor(true);
    }

    public void OnSceneClick()
    {
        ShowShopImfor(false);
    }

    /// <summary>
    /// The button containers and counters are shown or hidden in pairs, so only one tab is visible
    /// at a time.
    /// </summary>
    void ShowShopImfor(bool spinner)
    {
        spinnerBtnParent.parent.gameObject.SetActive(spinner);
        spinnerUnlockTxt.transform.parent.gameObject.SetActive(spinner);
        sceneBtnParent.parent.gameObject.SetActive(!spinner);
        sceneUnlockTxt.transform.parent.gameObject.SetActive(!spinner);

        if(!spinner)
        {
            // The scene container was activated just above. That order matters because
            // GetComponentsInChildren skips inactive objects by default.
            SceneBtn[] sceneBtns =  sceneBtnParent.GetComponentsInChildren<SceneBtn>();
            for (int i = 0; i < sceneBtns.Length; i++)
            {
                sceneBtns[i].UpdateBuyImfor();
            }
        }

    }

    /// <summary>
    /// The target comes from targetData[index]. current is the caller's progress value, compared
    /// with the target only to enable the buy button and print progress.
    /// </summary>
    public void ShowMessageBox(Sprite sprite, int current, int index, ButtonType buttonType)
    {
        int target = Singleton<DataManager>.Instance.targetData[index];
        openIndex = index;
        messageBox.SetActive(true);
        messageBox.transform.Find("Message/MsgImg/Image").GetComponent<Image>().sprite = sprite;
        Transform txtCplt = messageBox.transform.Find("Message/TxtCplt");
        Transform txtCrtAndCplt = messageBox.transform.Find("Message/TxtCrtAndCplt");
        Transform buyAndTry = messageBox.transform.Find("Message/BuyAndTry");
        Transform buyAndTryBuyBtn = messageBox.transform.Find("Message/BuyAndTry/Btn_Buy");
        Transform buyBtn = messageBox.transform.Find("Message/Btn_Buy");
        Transform btnTry = messageBox.transform.Find("Message/Btn_Try");
        switch (buttonType)
        {
            case ButtonType.BuyButton:
                txtCplt.gameObject.SetActive(false);
                txtCrtAndCplt.gameObject.SetActive(false);
                // A ready rewarded video swaps the plain buy button for the combined buy-and-try
                // group.
                if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
                {
                    buyAndTry.gameObject.SetActive(true);
                    buyBtn.gameObject.SetActive(false);
                    buyAndTryBuyBtn.transform.Find("Text").GetComponent<Text>().text = target.ToString();
                    // With the Button component disabled, clicks do nothing, but the button stays
                    // visible. For example, current 80 against target 100 shows a dead "100"
                    // button.
                    buyAndTryBuyBtn.GetComponent<Button>().enabled = current >= target;
                }
                else
                {
                    buyAndTry.gameObject.SetActive(false);
                    buyBtn.gameObject.SetActive(true);
                    buyBtn.transform.Find("Text").GetComponent<Text>().text = target.ToString();
                    buyBtn.GetComponent<Button>().enabled = current >= target;
                }
                
                btnTry.gameObject.SetActive(false);
                break;
            // The level and win cases share one layout: the requirement line, progress as
            // current/target (for example "3/10"), and the try button only when an ad is ready.
            case ButtonType.levelButton:
                txtCplt.gameObject.SetActive(true);
                txtCrtAndCplt.gameObject.SetActive(true);
                buyAndTry.gameObject.SetActive(false);
                buyBtn.gameObject.SetActive(false);
                if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
                {
                    btnTry.gameObject.SetActive(true);
                }
                else
                    btnTry.gameObject.SetActive(false);
                txtCplt.GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue("Reach") + target.ToString();
                txtCrtAndCplt.GetComponent<Text>().text = current.ToString() + "/" + target.ToString();
                break;
            case ButtonType.winCountButton:
                txtCplt.gameObject.SetActive(true);
                txtCrtAndCplt.gameObject.SetActive(true);
                buyAndTry.gameObject.SetActive(false);
                buyBtn.gameObject.SetActive(false);
                if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
                {
                    btnTry.gameObject.SetActive(true);
                }
                else
                    btnTry.gameObject.SetActive(false);
                txtCplt.GetComponent<Text>().text = target.ToString() + LocalizationManager.GetInstance.GetValue("Win");
                txtCrtAndCplt.GetComponent<Text>().text = current.ToString() + "/" + target.ToString();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Checks coins against openIndex's target, not against the current value shown in the box. On
    /// success it unlocks the spinner, deducts the cost, records the purchase, saves and applies
    /// the selection, then refreshes the UI. If coins are short, nothing changes and the box stays
    /// open.
    /// </summary>
    public void BuySpinner()
    {
        print(transform.GetSiblingIndex());
        int target = Singleton<DataManager>.Instance.targetData[openIndex];
        if (Singleton<DataManager>.Instance.coin >= target)
        {
            spinnerBtnParent.GetChild(openIndex).GetComponent<SpinnerBtn>().isUnlock = true;
            Singleton<DataManager>.Instance.ChangeCoin(-target);
            Singleton<DataManager>.Instance.ChangeBuyImfor(openIndex);
            // Persists the bought spinner as the selected one under the shared key.
            PlayerPrefs.SetInt(Const.PlayerPrefsSpinnerIndex, openIndex);
            Singleton<PlayerManager>.Instance.SetSpinner(Singleton<PlayerManager>.Instance.human.transform, openIndex);
            HideMessageBox();
            UpdateBuySpinnerUI(spinnerBtnParent.GetChild(openIndex), true);
            UpdateSpinnerUnlockTxt();
        }
        
    }

    public void TrySpinner()
    {
        Singleton<GameManager>.Instance.OnTryBtnClick(openIndex);
    }

    /// <summary>
    /// Fill equals the missing share of the target. current 3 of all 10 gives 0.7; reaching or
    /// passing the target gives 0 or less, which Image keeps at 0.
    /// </summary>
    public void UpdatePercent(Image image, float current, float all)
    {
        image.fillAmount = (all - current) / all;
    }

    public void HideMessageBox()
    {
        messageBox.SetActive(false);
    }

}
