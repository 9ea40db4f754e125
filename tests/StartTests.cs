/*
 * Checks what a fresh boot shows and what the start screen's buttons do. Some tests write
 * PlayerPrefs or the LANG variable and then call Restart, because the boot reads those values. The
 * language test clears LocalizationManager's private static instance through reflection before its
 * boot and again when it restores LANG, so later tests rebuild it from the default. Share, rate,
 * leaderboard and video actions are checked by the text they print.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Launch, the start screen, settings, the arena's look and the start screen's buttons.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void LaunchOpensArenaOneThenTheSavedArena()
    {
        // With nothing saved, the boot opens Arena1 and saves 1, so GetInt reads 1 rather than its
        // default of 0.
        Assert.Equal("Arena1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.SceneIndex));
        // A saved 3 only takes effect on the next boot.
        PlayerPrefs.SetInt(Const.SceneIndex, 3);
        Restart();
        Assert.Equal("Arena3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StartScreenShowsSavedStatsAndSpacedTitle()
    {
        PlayerPrefs.SetInt(Const.PlayerPrefsCoin, 120);
        PlayerPrefs.SetInt(Const.PlayerPrefsWinCount, 2);
        PlayerPrefs.SetInt(Const.PlayerPrefsLevel, 3);
        Restart();
        Assert.Equal("120", Label("Canvas/StartPanel/Coin"));
        Assert.Equal("2", Label("Canvas/StartPanel/Win"));
        Assert.Equal("3", Label("Canvas/StartPanel/Level"));
        Text title = Get<Text>("Canvas/StartPanel/Title");
        Assert.Equal("TOP BATTLE", title.text);
        // The third character's quad moves by twice the spacing of 4.
        Assert.Equal(2 * Text.charWidth + 2 * 4, title.mesh[8].position.x);
        // Index 0 starts the first character, which gets no spacing; index 8 above starts the
        // third, given four vertices per character.
        Assert.Equal(0, title.mesh[0].position.x);
    }

    [Fact]
    public void LabelsFollowTheSystemLanguage()
    {
        // The private static instance is cleared so the next boot builds a new one from LANG.
        FieldInfo instance = typeof(LocalizationManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
        string lang = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
            instance.SetValue(null, null);
            // Clears what the constructor's boot saved, so this restart runs as a first launch
            // under the new language.
            PlayerPrefs.DeleteAll();
            Restart();
            Assert.Equal("コマバトル", Label("Canvas/StartPanel/Title"));
            Assert.Equal("プレイヤー", Get<InputField>("Canvas/StartPanel/Name").text);
            // The share text follows the language as well.
            Assert.Contains("share?text=一緒にコマで遊ぼう！", Run("click " + Box + "Share"));
        }
        finally
        {
            // Restoring LANG and clearing the instance again keeps the Japanese labels out of
            // later tests.
            Environment.SetEnvironmentVariable("LANG", lang);
            instance.SetValue(null, null);
        }
    }

    [Fact]
    public void NameFieldIsSavedAndFloatsOverTheHuman()
    {
        Assert.Equal("Player", Get<InputField>("Canvas/StartPanel/Name").text);
        // The type command sets the field's text and Start saves it; 2.5 seconds is past the 2.1
        // at which the tops show.
        Run("type Canvas/StartPanel/Name Ada Lovelace", Start, "wait 2.5");
        Assert.Equal("Ada Lovelace", PlayerPrefs.GetString(Const.PlayerPrefsName));
        Transform labels = Find("Canvas/UIFollow").transform;
        Assert.Equal("Ada Lovelace", labels.GetChild(0).Find("Name").GetComponent<Text>().text);
        // Label 0 belongs to the human and hides its flag; labels 1 to 3 belong to the robots, and
        // each shows a flag sprite.
        Assert.False(labels.GetChild(0).Find("Name/Flag").gameObject.activeSelf);
        // The human's label sits 6 screen units left of where NamePos projects.
        Vector3 above = Camera.main.WorldToScreenPoint(Find("Human/NamePos").transform.position) - new Vector3(6, 0, 0);
        Assert.Equal(0, (labels.GetChild(0).position - above).magnitude, 3);
        for (int i = 1; i <= 3; i++)
        {
            string name = Get<Player>("Robot" + i).playerName;
            Assert.False(string.IsNullOrEmpty(name));
            Assert.Equal(name, labels.GetChild(i).Find("Name").GetComponent<Text>().text);
            Assert.NotNull(labels.GetChild(i).Find("Name/Flag").GetComponent<Image>().sprite);
        }
    }

    [Fact]
    public void SettingsOpenCloseAndSaveVibration()
    {
        // Vibration starts on, and one click saves 0 and swaps the sprite.
        Run("click " + Box + "Setting");
        Assert.True(Find("Canvas/SettingPanel").activeSelf);
        Assert.Equal("ShakeOn", Get<Image>("Canvas/SettingPanel/Shake").sprite.name);
        Run("click Canvas/SettingPanel/Shake");
        Assert.Equal(0, PlayerPrefs.GetInt(Const.PlayerPrefIsShake));
        Assert.Equal("ShakeOff", Get<Image>("Canvas/SettingPanel/Shake").sprite.name);
        Run("click Canvas/SettingPanel/Close");
        Assert.False(Find("Canvas/SettingPanel").activeSelf);
    }

    [Fact]
    public void ArenaLookIsRandomAndTheRingTintCycles()
    {
        // Only name prefixes are checked, because the skybox and ring texture are picked at
        // random.
        Assert.StartsWith("Skybox", RenderSettings.skybox.name);
        Material ring = Get<Renderer>("Map").material;
        Assert.StartsWith("RingTexture", ring.mainTexture.name);
        Assert.Contains(Get<Renderer>("Ring/Base").material.color, Get<Ring>("Ring").RingColors);
        Assert.Contains(Get<SpriteRenderer>("Ring/Border").color, Get<Ring>("Ring").borderColors);
        // In two-second steps the ring tint passes blue, then green, then red.
        Run("wait 2");
        Assert.True(ring.color.b > 0.9f && ring.color.r < 0.1f);
        Run("wait 2");
        Assert.True(ring.color.g > 0.9f && ring.color.b < 0.1f);
        Run("wait 2");
        Assert.True(ring.color.r > 0.9f && ring.color.g < 0.1f);
        // The car's last trigger must be one of these two.
        Assert.Contains(Get<Animator>("Car").lastTrigger, new[] { "Forward", "Back" });
    }

    [Fact]
    public void ShareRateAndRankGoToThePlatform()
    {
        // Each button's result is seen only in the text it prints.
        Assert.Contains("OpenURL: https://example.com/share?text=Come and spin tops with me!", Run("click " + Box + "Share"));
        Assert.Contains("OpenURL: https://example.com/rate", Run("click " + Box + "Rate"));
        Assert.Contains("Leaderboard shown", Run("click " + Box + "Rank"));
    }

    [Fact]
    public void TestButtonsAddCoinsAndLogTheVideo()
    {
        // From an empty start, one click leaves 10000 both on screen and saved.
        Run("click " + Box + "TestAdd");
        Assert.Equal("10000", Label("Canvas/StartPanel/Coin"));
        Assert.Equal(10000, PlayerPrefs.GetInt(Const.PlayerPrefsCoin));
        Assert.Contains("testVideo", Run("click " + Box + "Movie"));
    }

    [Fact]
    public void RandomNamePicksThreeListedNames()
    {
        string[] names = Singleton<RandomName>.Instance.nameArray;
        // Three names, each a defined member of RandomNameList.
        Assert.Equal(3, names.Length);
        Assert.All(names, n => Assert.True(Enum.IsDefined(typeof(RandomNameList), n)));
    }
}
