using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coins, level, wins, exp and what is unlocked, kept in PlayerPrefs. Sits on the loader object,
/// so it outlives arena loads and is awake before PlayerManager.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    // Per top button: its coin price, level or win target.
    public int[] targetData;
    public int[] scenePrice;
    public int coinMultiple = 1;
    // 1 = bought; the inspector values are the first-time state.
    public int[] buyInforArray;
    public int[] sceneUnlockImfor;
    [HideInInspector]
    public int coin, level, winCount, exp;
    [HideInInspector]
    public List<Sprite> spinnerFaces;

    protected override void Awake()
    {
        base.Awake();
        coin = PlayerPrefs.GetInt(Const.PlayerPrefsCoin);
        level = PlayerPrefs.GetInt(Const.PlayerPrefsLevel, 1);
        winCount = PlayerPrefs.GetInt(Const.PlayerPrefsWinCount);
        exp = PlayerPrefs.GetInt(Const.PlayerPrefsExp);
        buyInforArray = LoadArray(Const.PlayerPrefsBuyImfor, buyInforArray);
        sceneUnlockImfor = LoadArray(Const.PlayerPrefsUnlockSceneImfor, sceneUnlockImfor);
        // One face per top button, in button order.
        spinnerFaces = new List<Sprite>(Resources.LoadAll<Sprite>("SpinnerFaces"));
    }

    int[] LoadArray(string key, int[] initial)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return initial;
        }
        return Array.ConvertAll(PlayerPrefs.GetString(key).Split(','), int.Parse);
    }

    public void ChangeCoin(int delta)
    {
        coin += delta;
        PlayerPrefs.SetInt(Const.PlayerPrefsCoin, coin);
        Singleton<UIEvent>.Instance.UpdateCoinTxt();
    }

    public void ChangeBuyImfor(int index)
    {
        buyInforArray[index] = 1;
        PlayerPrefs.SetString(Const.PlayerPrefsBuyImfor, string.Join(",", buyInforArray));
    }

    public void ChangeSceneImfor(int index)
    {
        sceneUnlockImfor[index] = 1;
        PlayerPrefs.SetString(Const.PlayerPrefsUnlockSceneImfor, string.Join(",", sceneUnlockImfor));
    }
}
