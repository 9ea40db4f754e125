/*
 * Exercises the shop panel from the start screen. Each test opens it with a click, picks a top or
 * arena button, and reads the message box, masks, counts, the human's face sprite and PlayerPrefs.
 * Coins come from the start screen's TestAdd button, which leaves 10000, so prices trace as plain
 * subtractions. A chosen top shows at once on the human, and arena choices change the active
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop: tops bought with coins, unlocked by level or wins, tried, and arenas.</summary>
public class ShopTests : GameTest
{
    const string Tops = Shop + "Spinners/Buttons/";
    const string Message = Shop + "MessageBox/Message/";

    [Fact]
    public void ShopShowsTopsAndAChosenTopIsSavedAndEnlargedUntilDeselected()
    {
        // The level is set before Restart so the boot reads it; at level 2, Top1 still costs 300
        // and Top3's mask is half filled.
        PlayerPrefs.SetInt(Const.PlayerPrefsLevel, 2);
        Restart();
        Run("click " + Box + "Shop");
        Assert.Equal("Face3", Get<Image>(Tops + "Top3/Image").sprite.name);
        Assert.False(Find(Tops + "Top0/Mask").activeSelf);
        Assert.True(Find(Tops + "Top1/Mask").activeSelf);
        Assert.Equal("300", Label(Tops + "Top1/Price"));
        Assert.Equal(0.5f, Get<Image>(Tops + "Top3/Mask").fillAmount);
        Assert.Equal("2/6", Label(Shop + "SpinnerCount/Text"));
        // Clicking Top2 selects it at once, so level 2 unlocks it; the selection saves its index
        // and scales its button to 1.2 until another top is chosen.
        Run("click " + Tops + "Top2");
        Assert.Equal("Face2", Face("Human"));
        Assert.Equal(2, PlayerPrefs.GetInt(Const.PlayerPrefsSpinnerIndex));
        Assert.Equal(1.2f, Find(Tops + "Top2").transform.localScale.x, 3);
        Run("click " + Tops + "Top0");
        Assert.Equal(1, Find(Tops + "Top2").transform.localScale.x);
        Assert.Equal("Face0", Face("Human"));
    }

    [Fact]
    public void BuyingACoinTopPaysUnlocksAndSelectsIt()
    {
        Run("click " + Box + "TestAdd", "click " + Box + "Shop", "click " + Tops + "Top1");
        Assert.Equal("300", Label(Message + "BuyAndTry/Btn_Buy/Text"));
        Run("click " + Message + "BuyAndTry/Btn_Buy");
        // 10000 from TestAdd minus the price of 300.
        Assert.Equal(9700, PlayerPrefs.GetInt(Const.PlayerPrefsCoin));
        // Compared as a whole string, so its separators and order matter as much as the bought
        // entry.
        Assert.Equal("1,1", PlayerPrefs.GetString(Const.PlayerPrefsBuyImfor));
        Assert.Equal("Face1", Face("Human"));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.PlayerPrefsSpinnerIndex));
        Assert.False(Find(Shop + "MessageBox").activeSelf);
        Assert.False(Find(Tops + "Top1/Mask").activeSelf);
        // Still 2/6 at the default level: Top0 plus the bought Top1.
        Assert.Equal("2/6", Label(Shop + "SpinnerCount/Text"));
    }

    [Fact]
    public void BuyDoesNothingWithTooFewCoins()
    {
        Run("click " + Box + "Shop", "click " + Tops + "Top1");
        // BuySpinner is called directly, past the disabled button, so the method's own coin check
        // is what keeps Top1 locked and the coins at 0.
        Assert.False(Get<Button>(Message + "BuyAndTry/Btn_Buy").enabled);
        Singleton<PanelShop>.Instance.BuySpinner();
        Assert.False(Get<SpinnerBtn>(Tops + "Top1").isUnlock);
        Assert.Equal(0, Singleton<DataManager>.Instance.coin);
        Assert.Equal("Face0", Face("Human"));
    }

    [Fact]
    public void TryingAWinTopLendsItForTheMatchOnly()
    {
        Run("click " + Box + "Shop", "click " + Tops + "Top4");
        // Top4 is unlocked by one win, and with none yet the progress reads 0/1.
        Assert.Equal("1 wins", Label(Message + "TxtCplt"));
        Assert.Equal("0/1", Label(Message + "TxtCrtAndCplt"));
        Assert.Contains("rewardedVideo", Run("click " + Message + "Btn_Try"));
        Assert.Equal("Face4", Face("Human"));
        // No saved index after trying, so the face is only lent for the match and never becomes
        // the saved choice.
        Assert.False(PlayerPrefs.HasKey(Const.PlayerPrefsSpinnerIndex));
        Assert.False(Find(Shop + "MessageBox").activeSelf);
    }

    [Fact]
    public void ArenasAreBoughtAndLoaded()
    {
        const string Arenas = Shop + "Scenes/Buttons/";
        // TestAdd runs first so the 500 price can be paid.
        Run("click " + Box + "TestAdd", "click " + Box + "Shop", "click " + Shop + "BtnScene");
        Assert.Equal("1/3", Label(Shop + "SceneCount/Text"));
        Assert.Equal("500", Label(Arenas + "Arena2/BuyBtn/Text"));
        Assert.False(Get<Button>(Arenas + "Arena2").enabled);
        Run("click " + Arenas + "Arena2/BuyBtn");
        // 10000 minus 500.
        Assert.Equal(9500, PlayerPrefs.GetInt(Const.PlayerPrefsCoin));
        Assert.Equal("1,1,0", PlayerPrefs.GetString(Const.PlayerPrefsUnlockSceneImfor));
        Assert.Equal("2/3", Label(Shop + "SceneCount/Text"));
        Assert.False(Find(Arenas + "Arena2/mask").activeSelf);
        // After the purchase, closing the shop leaves Arena2 as the active scene.
        Run("click " + Shop + "Close");
        Assert.Equal("Arena2", SceneManager.GetActiveScene().name);
        // Choosing an arena already owned loads it at once and saves its number.
        Run("click " + Box + "Shop", "click " + Shop + "BtnScene", "click " + Arenas + "Arena1");
        Assert.Equal("Arena1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.SceneIndex));
    }
}
