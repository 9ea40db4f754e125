/*
 * Fills the end-of-match panel from a rank, a kill count and a killer name, and restarts the scene
 * on continue. SetText writes the numbers, the localized title and the coin reward from
 * PlayerManager.addCoin. It then shows the win box for rank 1 and the lose box for any other rank.
 * Which reward, decline and restart buttons appear depends on whether a rewarded video ad is ready
 * and, after a loss, on hadGetReward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class PanelGameOver : MonoBehaviour
{
    public GameObject loseBox;
    public GameObject winBox;
    public bool hadGetReward = false;
    public Text rankText;
    public Text killCountText;
    public Text killerText;
    public Text titleText;
    public Text addCoinTxt;
    public GameObject killBox;

    public void SetText(int rank, int killcount, string killer)
    {
        rankText.text = rank.ToString();
        killCountText.text = killcount.ToString();
        SetTitle(rank);


        addCoinTxt.text = "+" + PlayerManager.Instance.addCoin;

        // A null killer hides the killer row; any other string, including an empty one, shows it.
        if (killer != null)
        {
            killBox.gameObject.SetActive(true);
            killerText.text = killer;
        }
        else
        {
            killBox.gameObject.SetActive(false);
        }

        if (rank == 1)
        {
            loseBox.SetActive(false);
            winBox.SetActive(true);

           


            if (Advertisement.IsReady("rewardedVideo"))
            {
                winBox.transform.Find("Btn_GetReward").gameObject.SetActive(true);
            }
            else
            {
                winBox.transform.Find("Btn_GetReward").gameObject.SetActive(false);
            }
        }
        else
        {
            loseBox.SetActive(true);
            winBox.SetActive(false);
            // When hadGetReward is set or no ad is ready, only the restart button stays visible;
            // otherwise the reward and decline buttons replace it.
            if (!hadGetReward && Advertisement.IsReady("rewardedVideo"))
            {
                loseBox.transform.Find("Btn_GetReward").gameObject.SetActive(true);
                loseBox.transform.Find("Btn_NoThanks").gameObject.SetActive(true);
                loseBox.transform.Find("Btn_Restart").gameObject.SetActive(false);
            }
            else
            {
                loseBox.transform.Find("Btn_GetReward").gameObject.SetActive(false);
                loseBox.transform.Find("Btn_NoThanks").gameObject.SetActive(false);
                loseBox.transform.Find("Btn_Restart").gameObject.SetActive(true);

            }
        }

    }
    public void SetTitle(int rank)
    {
        titleText.text = rank == 1 ? LocalizationManager.GetInstance.GetValue("Victory") : LocalizationManager.GetInstance.GetValue("Defeat");
    }
    public void OnContinueButtonClick()
    {
        // The interstitial is requested first; then the active scene is loaded again by name,
        // which rebuilds it from the start.
        AdmobInterface.instance.ShowInterstitialIE();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        
    }
}
