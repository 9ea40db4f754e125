using UnityEngine;
using UnityEngine.Advertisements;

public enum Enum_GameState
{
    GameReady,
    GameStart,
    GameOver
}

/// <summary>
/// Starts and ends the match, saves its result and gives the rewards of the rewarded video.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public Enum_GameState gameState = Enum_GameState.GameReady;

    void Start()
    {
        // Needs UIEvent's indexes, so UIEvent's Start must have run first.
        Singleton<UIEvent>.Instance.SpinnerImforInit();
        if (PlayerPrefs.HasKey(Const.PlayerPrefsSpinnerIndex))
        {
            Singleton<PlayerManager>.Instance.SetSpinner(Singleton<PlayerManager>.Instance.human.transform, PlayerPrefs.GetInt(Const.PlayerPrefsSpinnerIndex));
        }
        else
        {
            Singleton<PlayerManager>.Instance.RandomSpinner();
        }
    }

    public void OnStartBtnClick()
    {
        gameState = Enum_GameState.GameStart;
        Singleton<UIEvent>.Instance.DiplayGamePanel();
        Singleton<PlayerManager>.Instance.InitPlayer();
        Singleton<Gaide>.Instance.Display();
        Singleton<CameraFollowTarget>.Instance.MoveToTarget();
    }

    /// <summary>
    /// Rank 1 while the human is alive, else one more than the players left; a win counts, and
    /// the human's score goes to exp, every 10 exp a level.
    /// </summary>
    public void GameOver()
    {
        // A match ends once, even if the winner falls afterwards.
        if (gameState != Enum_GameState.GameStart)
        {
            return;
        }
        gameState = Enum_GameState.GameOver;
        Player human = Singleton<PlayerManager>.Instance.human.GetComponent<Player>();
        DataManager data = Singleton<DataManager>.Instance;
        int rank = human.isDie ? Singleton<PlayerManager>.Instance.playerList.Count + 1 : 1;
        string killer = human.isDie && human.collisionGO != null ? human.collisionGO.GetComponent<Player>().playerName : null;
        if (rank == 1)
        {
            data.winCount++;
            PlayerPrefs.SetInt(Const.PlayerPrefsWinCount, data.winCount);
        }
        data.exp += human.score;
        data.level = 1 + data.exp / 10;
        PlayerPrefs.SetInt(Const.PlayerPrefsExp, data.exp);
        PlayerPrefs.SetInt(Const.PlayerPrefsLevel, data.level);
        Singleton<UIEvent>.Instance.UpdateWinTxt();
        Singleton<UIEvent>.Instance.UpdateLevelText();
        Singleton<UIEvent>.Instance.ShowGameOver(rank, human.killCount, killer);
    }

    public void OnTryBtnClick(int index)
    {
        ShowRewardedVideo(RewardType.TrySpinner, index);
    }

    /// <summary>
    /// Shows the rewarded video and gives the reward once it was watched to the end.
    /// </summary>
    public void ShowRewardedVideo(RewardType rewardType, int index = 0)
    {
        Advertisement.Show("rewardedVideo", new ShowOptions
        {
            resultCallback = result =>
            {
                if (result == ShowResult.Finished)
                {
                    GetReward(rewardType, index);
                }
            }
        });
    }

    void GetReward(RewardType rewardType, int index)
    {
        switch (rewardType)
        {
            case RewardType.TrySpinner:
                // Lent for this match only, so the choice is not saved.
                Singleton<PlayerManager>.Instance.SetSpinner(Singleton<PlayerManager>.Instance.human.transform, index);
                Singleton<PanelShop>.Instance.HideMessageBox();
                break;
            case RewardType.AddCoin:
                Singleton<PlayerManager>.Instance.GetCoinReward();
                Singleton<UIEvent>.Instance.HideGetRewardBtn();
                break;
            case RewardType.Revive:
                // The human is back in play, still, at the ring's centre; a revive is offered once.
                PlayerManager players = Singleton<PlayerManager>.Instance;
                Player human = players.human.GetComponent<Player>();
                Singleton<UIEvent>.Instance.gameOverPanel.GetComponent<PanelGameOver>().hadGetReward = true;
                Singleton<UIEvent>.Instance.SetRevive();
                human.isDie = false;
                players.playerList.Add(human.gameObject);
                human.transform.position = players.RingCenter.position;
                human.rigid.velocity = Vector3.zero;
                gameState = Enum_GameState.GameStart;
                players.ClearTarget();
                break;
        }
    }
}
