/*
 * Represents one spinner skin button in the shop. Start shows a price from DataManager.targetData
 * on locked buy buttons and hides it on all others. Clicking an unlocked button puts that skin on
 * the human, saves the choice, and enlarges the button until it loses selection. Clicking a locked
 * button asks PanelShop for a message box with its image, its sibling index, and the player's
 * coin, level or win count, whichever matches buttonType.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class SpinnerBtn : MonoBehaviour, IDeselectHandler
{
    [HideInInspector]
    public bool isUnlock = false;
    public ButtonType buttonType;
    Transform green;
    // Use this for initialization
    void Start()
    {
        green = transform.Find("green");
        InitImage();
    }


    

    void InitImage()
    {
        // isUnlock is read only in Start, so it must be set before then for the price to stay
        // hidden.
        if (buttonType == ButtonType.BuyButton && isUnlock == false)
        {
            transform.Find("Price").gameObject.SetActive(true);
            // The sibling index doubles as the price index, so button order must match targetData.
            transform.Find("Price").GetComponent<Text>().text = DataManager.Instance.targetData[transform.GetSiblingIndex()].ToString();
        }
        else
        {
            transform.Find("Price").gameObject.SetActive(false);
        }
    }
    

        public void OnClick()
    {
        if (isUnlock == true)
        {
            PlayerManager.Instance.SetSpinner(PlayerManager.Instance.human.transform, transform.GetSiblingIndex());
            PlayerPrefs.SetInt(Const.PlayerPrefsSpinnerIndex, transform.GetSiblingIndex());
            transform.localScale = Vector3.one * 1.2f;
        }
        else
        {
            switch (buttonType)
            {
                case ButtonType.BuyButton:
                    PanelShop.Instance.ShowMessageBox(transform.Find("Image").GetComponent<Image>().sprite, DataManager.Instance.coin, transform.GetSiblingIndex(), buttonType);
                    break;
                case ButtonType.levelButton:
                    PanelShop.Instance.ShowMessageBox(transform.Find("Image").GetComponent<Image>().sprite, DataManager.Instance.level, transform.GetSiblingIndex(), buttonType);

                    break;
                case ButtonType.winCountButton:
                    PanelShop.Instance.ShowMessageBox(transform.Find("Image").GetComponent<Image>().sprite, DataManager.Instance.winCount, transform.GetSiblingIndex(), buttonType);

                    break;
                default:
                    break;
            }
        }
    }
    public void OnDeselect(BaseEventData eventData)
    {
        transform.localScale = Vector3.one;
    }
}
