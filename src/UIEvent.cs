/*
 * Drives the menu and in-game UI from the values held by DataManager and SceneManagerSelf. Start
 * copies the share and rate strings, fills the coin, win and level texts, and sets the shop index
 * ranges. SpinnerImforInit depends on those ranges to choose the unlock rule for each shop button.
 * The other methods switch panels on or off, open URLs, or animate the score popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIEvent : Singleton<UIEvent>
{
    private string defultTxtChinese;
    private string defultTxtEnglish;
    private string defultTxtJapanese;
    private string ShareUrl;
    private string RateUrl;
    private string defultTxt;
    public GameObject gameOverPanel;
    public GameObject gamePanel;
    public GameObject startPanel;
    public GameObject shopPanel;
    public GameObject btnBox;
    public GameObject getRewardBtn;
    public GameObject[] coinSpinners;
    public GameObject[] levelSpinners;
    public GameObject[] winSpinners;
    public Transform spinnerBtnParent;
    public Transform sceneBtnParent;
    /// <summary>
    /// Boundaries of the coin, level and win blocks among the children of spinnerBtnParent;
    /// InitIndex sets the first three.
    /// </summary>
    [HideInInspector] public int coinStartIndex;
    [HideInInspector] public int levelStartIndex;
    [HideInInspector] public int winStartIndex;
    [HideInInspector] public int killStartIndex;
    [HideInInspector] public int playCountStartIndex;
    public Text killNum;
    public Text addScore;
    public Text coinTxt;
    public Text winTxt;
    public Text levelTxt;
    void Start()
    {
        // Read once at Start, so later changes to SceneManagerSelf's strings are not picked up.
        defultTxtChinese = Singleton<SceneManagerSelf>.Instance.defultTxtChinese;
        defultTxtEnglish = Singleton<SceneManagerSelf>.Instance.defultTxtEnglish;
        defultTxtJapanese = Singleton<SceneManagerSelf>.Instance.defultTxtJapanese;
        ShareUrl = Singleton<SceneManagerSelf>.Instance.ShareUrl;
        RateUrl = Singleton<SceneManagerSelf>.Instance.RateUrl;
        UpdateCoinTxt();
        UpdateWinTxt();
        UpdateLevelText();
        // Must run before SpinnerImforInit, which compares child indices against these ranges.
        InitIndex();
    }
    /// <summary>
    /// 商店界面按钮初始化
    /// </summary>
    public void InitIndex()
    {
        // Children are laid out as all coin buttons, then level buttons, then win buttons; with 4
        // coin and 3 level spinners, levelStartIndex is 4 and winStartIndex is 7.
        coinStartIndex = 0;
        levelStartIndex = coinSpinners.Length;
        winStartIndex = coinSpinners.Length + levelSpinners.Length;
    }
    /// <summary>
    /// 更新金币解锁情况
    /// </summary>
    public void UpdateUnlockImfor()
    {
        // Each buyInforArray entry maps to the coinSpinners entry at the same index, where 1 means
        // bought; coinSpinners must be at least as long as buyInforArray.
        for (int i = 0; i < Singleton<DataManager>.Instance.buyInforArray.Length; i++)
        {
            if (Singleton<DataManager>.Instance.buyInforArray[i] == 1)
            {
                coinSpinners[i].GetComponent<SpinnerBtn>().isUnlock = true;
            }
            else
            {
                coinSpinners[i].GetComponent<SpinnerBtn>().isUnlock = false;
            }
        }
    }
    /// <summary>
    /// 商店皮肤解锁情况初始化
    /// </summary>
    public void SpinnerImforInit()
    {
        int childCount = spinnerBtnParent.childCount;
        for (int i = 0; i < childCount; i++)
        {
            // Any coin index refreshes every coin button from the purchase array, not just child
            // i.
            if (i >= coinStartIndex && i < levelStartIndex)
            {
                UpdateUnlockImfor();
            }

            if (i >= levelStartIndex && i < winStartIndex)
            {
                // targetData is indexed by the overall child index, not by the offset inside the
                // level block; a level button unlocks once the level reaches its target.
                spinnerBtnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock = Singleton<DataManager>.Instance.level >= Singleton<DataManager>.Instance.targetData[i];
            }

            if (i >= winStartIndex)
            {
                // Same rule against winCount: a target of 5 unlocks when winCount is 5 or more.
                spinnerBtnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock = Singleton<DataManager>.Instance.winCount >= Singleton<DataManager>.Instance.targetData[i];

            }
        }
    }
    /// <summary>
    /// 获取金币数量
    /// </summary>
    public void UpdateCoinTxt()
    {
        coinTxt.text = Singleton<DataManager>.Instance.coin.ToString();
    }
    /// <summary>
    /// 获取胜局数量
    /// </summary>
    public void UpdateWinTxt()
    {
        winTxt.text = Singleton<DataManager>.Instance.winCount.ToString();
    }
    /// <summary>
    /// 获取等级大小
    /// </summary>
    public void UpdateLevelText()
    {
        levelTxt.text = Singleton<DataManager>.Instance.level.ToString();
    }
    /// <summary>
    /// 显示游戏结束界面
    /// </summary>
    public void ShowGameOver(int rank, int killcount, string killer)
    {
        HideGamePanel();
        // The active check stops repeat calls from rewriting the result or showing another
        // interstitial while the panel is up.
        if (!gameOverPanel.activeSelf)
        {
            gameOverPanel.SetActive(true);
            gameOverPanel.GetComponent<PanelGameOver>().SetText(rank, killcount, killer);
            AdmobInterface.instance.ShowInterstitialIE();
        }
    }
    /// <summary>
    /// 显示复活界面
    /// </summary>
    public void SetRevive()
    {
        gameOverPanel.SetActive(false);
        gamePanel.SetActive(true);
    }
    /// <summary>
    /// 显示商店界面
    /// </summary>
    public void ShowShopPanel()
    {
        shopPanel.SetActive(true);
        btnBox.SetActive(false);
    }
    public void HideShopPanel()
    {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so an unsaved index is compared
        // against build index 0; on a mismatch the stored scene is loaded instead of the panel
        // being closed.
        if (SceneManager.GetActiveScene().buildIndex != PlayerPrefs.GetInt(Const.SceneIndex))
        {
            Singleton<SceneManagerSelf>.Instance.LoadScene(PlayerPrefs.GetInt(Const.SceneIndex));
        }
        else
        {
            shopPanel.SetActive(false);
            btnBox.SetActive(true);
        }
    }
    /// <summary>
    /// 关闭领取奖励面板
    /// </summary>
    public void HideGetRewardBtn()
    {
        getRewardBtn.SetActive(false);
    }
    /// <summary>
    /// 分享按钮
    /// </summary>
    public void OnShareButtonClick()
    {
        string systemLanguage = Application.systemLanguage.ToString();
        // Only the exact enum names match, so other Chinese variants fall back to English.
        switch (systemLanguage)
        {
            case "ChineseSimplified":
                defultTxt = defultTxtChinese; break;
            case "Japanese":
                defultTxt = defultTxtJapanese; break;
            default:
                defultTxt = defultTxtEnglish;
                break;
        }
        // The localized text is appended as-is to ShareUrl, without encoding.
        Application.OpenURL(ShareUrl + defultTxt);
    }
    public void OnRateButtonClick()
    {
        Application.OpenURL(RateUrl);
    }
    public void OnRankButtonClick()
    {
        Social.ShowLeaderboardUI();
    }
    
    /// <summary>
    /// 显示游戏中界面
    /// </summary>
    public void DiplayGamePanel()
    {
        startPanel.SetActive(false);
        shopPanel.SetActive(false);
        gamePanel.SetActive(true);
    }
    /// <summary>
    /// 隐藏游戏面板
    /// </summary>
    public void HideGamePanel()
    {
        gamePanel.SetActive(false);
    }
    /// <summary>
    /// 更新击杀数
    /// </summary>
    public void UpdateKillNum()
    {
        // When there is no human player, the kill text keeps its last value.
        if (Singleton<PlayerManager>.Instance.human != null)
        {
            killNum.text = Singleton<PlayerManager>.Instance.human.GetComponent<Player>().killCount.ToString();
        }
    }
    /// <summary>
    /// 展示加分
    /// </summary>
    /// <param name="score"></param>
    public void ShowAddScore(int score)
    {
        addScore.gameObject.SetActive(true);
        // Starts from scale zero so each call replays the pop-in.
        addScore.gameObject.transform.localScale = Vector3.zero;
        Color originalColor = addScore.color;
        // Alpha is reset to 1 because the previous call's fade left it at 0.
        originalColor.a = 1;
        addScore.color = originalColor;
        addScore.text = "+" + score.ToString();
        // The scale grows to 1 over 0.8 s with a bounce, then the fade to transparent runs for 0.3
        // s after a 0.8 s delay, so the text stays visible for about 1.1 s; the object remains
        // active afterwards.
        addScore.transform.DOScale(1, 0.8f).SetEase(Ease.OutBounce);
        originalColor.a = 0;
        addScore.DOColor(originalColor, 0.3f).SetDelay(0.8f);
        UpdateKillNum();
    }
    public void TestAdd()
    {
        // Adds 10000 coins through DataManager.ChangeCoin.
        Singleton<DataManager>.Instance.ChangeCoin(10000);
    }
}
