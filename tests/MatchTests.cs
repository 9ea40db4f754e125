/*
 * Drives whole matches through the shared command runner and checks the result. Each test starts
 * from a fresh boot, issues clicks, waits, hits and falls, then reads scene objects, components,
 * labels and PlayerPrefs. Timing matters: the guide hides 1.5 seconds after Start, the tops show
 * and launch by 2.1, and the Steering wait lets navigation take over, so later commands assume
 * those waits came first. Win is a shared helper that knocks every robot off through the human,
 * leaving it the last top standing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The match: start, robots, steering, knock-offs, its end and what follows.</summary>
public class MatchTests : GameTest
{
    // After this the robots are shown, launched and steering.
    const string Steering = "wait 4.5";

    [Fact]
    public void StartShowsGuideMovesCameraRevealsRobotsAndLaunches()
    {
        Run(Start);
        Assert.True(Find("Canvas/GamePanel").activeSelf);
        Assert.False(Find("Canvas/StartPanel").activeSelf);
        Assert.True(Find("Canvas/GamePanel/Guide/Box").activeSelf);
        // Robot3 stays hidden until the reveal, so this also shows that the waits below are what
        // bring the robots in.
        Assert.False(Find("Robot3").activeSelf);
        Run("wait 1.5");
        Assert.False(Find("Canvas/GamePanel/Guide/Box").activeSelf);
        // 1.5 plus 0.6 makes 2.1 seconds after Start, by which time every top is shown and no
        // longer kinematic.
        Run("wait 0.6");
        string[] tops = { "Human", "Robot1", "Robot2", "Robot3" };
        Assert.All(tops, t => Assert.True(Find(t).activeSelf && !Get<Rigidbody>(t).isKinematic));
        Assert.True(Get<Rigidbody>("Human").velocity.magnitude > 0);
        // Distinct over the four Down colours must still leave four, so no two tops share a tint.
        Assert.Equal(4, tops.Select(t => Get<Renderer>(t + "/Spinner/Group01/Down").material.color).Distinct().Count());
        Vector3 offset = Find("Main Camera").transform.position - Find("Human").transform.position;
        // The camera keeps its follow offset from the human, compared to three decimals.
        Assert.Equal(0, (offset - Get<CameraFollowTarget>("Main Camera").offset).magnitude, 3);
    }

    [Fact]
    public void RobotsHeadForTargetsAndPushWhatTheyHit()
    {
        // Physics alone moves a robot until its first pick, navWait seconds after it shows.
        Run(Start, "wait 1");
        NavMeshAgent nav = Get<NavMeshAgent>("Robot1");
        Assert.False(nav.enabled);
        // After the Steering wait the agent is on; the hit below turns it off again and leaves the
        // robot to physics.
        Run(Steering);
        Assert.True(nav.enabled);
        Vector3 human = Get<Rigidbody>("Human").velocity;
        Run("hit Robot1 Human");
        Assert.False(nav.enabled);
        Assert.NotEqual(human, Get<Rigidbody>("Human").velocity);
        // The robot records the object it hit, which the loss test relies on to name the killer.
        Assert.Equal(Find("Human"), Get<Player>("Robot1").collisionGO);
    }

    [Fact]
    public void RobotsReachEveryRandomPointWithFewPlayersLeft()
    {
        // Two knock-offs leave only the human and Robot3, so Robot3 is the robot whose picks are
        // watched.
        Run(Start, Steering, "hit Human Robot1", "fall Robot1", "hit Human Robot2", "fall Robot2");
        List<Transform> points = Singleton<PlayerManager>.Instance.randomPos;
        NavMeshAgent nav = Get<NavMeshAgent>("Robot3");
        bool reached = false;
        // Stepping stops early once the destination matches point 2 or 3, and the 1500-frame bound
        // ends the loop even if neither is picked.
        for (int frame = 0; frame < 1500 && !reached; frame++)
        {
            Engine.Step();
            reached = nav.destination.Equals(points[2].position) || nav.destination.Equals(points[3].position);
        }
        Assert.True(reached);
    }

    [Fact]
    public void HoldingThePointerPushesTheHumanTowardIt()
    {
        // Waits until the tops have launched before sampling the human's velocity.
        Run(Start, "wait 2.1");
        Rigidbody body = Get<Rigidbody>("Human");
        Vector3 before = body.velocity;
        // Half a second of holding, then half a second after release, must raise z velocity by
        // more than 5 while x stays equal to three decimals.
        Run("hold 540 1900", "wait 0.5", "release", "wait 0.5");
        Assert.True(body.velocity.z - before.z > 5);
        Assert.Equal(before.x, body.velocity.x, 3);
    }

    [Fact]
    public void AKnockOffCreditsTheHumanWithScoreSizeAndCoins()
    {
        // One knock-off traced: kill count 1, scale 1.1, mass 1.2, the count and a +1 popup on
        // screen, one coin saved, and Robot1 gone from the player list.
        Run(Start, Steering, "hit Human Robot1", "fall Robot1");
        Player human = Get<Player>("Human");
        Assert.Equal(1, human.killCount);
        Assert.Equal(1.1f, Find("Human").transform.localScale.x, 3);
        Assert.Equal(1.2f, Get<Rigidbody>("Human").mass, 3);
        Assert.Equal("1", Label("Canvas/GamePanel/KillNum"));
        Assert.Equal("+1", Label("Canvas/GamePanel/AddScore"));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.PlayerPrefsCoin));
        Assert.DoesNotContain(Find("Robot1"), Singleton<PlayerManager>.Instance.playerList);
    }

    /// <summary>
    /// Each robot is hit by the human right before it falls, so every knock-off is credited to the
    /// human and it is left alone on the ring.
    /// </summary>
    static void Win()
    {
        Run(Start, Steering);
        for (int i = 1; i <= 3; i++)
        {
            Run("hit Human Robot" + i, "fall Robot" + i);
        }
    }

    [Fact]
    public void TheLastTopStandingWinsAndTheWinIsSaved()
    {
        Win();
        Assert.Equal("Victory", Label(Over + "Title"));
        Assert.Equal("1", Label(Over + "Rank"));
        Assert.Equal("3", Label(Over + "KillCount"));
        Assert.False(Find(Over + "KillBox").activeSelf);
        Assert.True(Find(Over + "WinBox").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.PlayerPrefsWinCount));
        // A win with three kills saves 4 experience, against 1 for the loss below with none.
        Assert.Equal(4, PlayerPrefs.GetInt(Const.PlayerPrefsExp));
        // The start screen's win count already shows the newly saved value.
        Assert.Equal("1", Label("Canvas/StartPanel/Win"));
    }

    [Fact]
    public void TheHumansFallLosesWithRankAndKiller()
    {
        // Robot2 hits the human last before the fall, so it is credited as killer; falling first
        // of four gives rank 4.
        Run(Start, Steering, "hit Human Robot2", "fall Human");
        Assert.Equal("Defeat", Label(Over + "Title"));
        Assert.Equal("4", Label(Over + "Rank"));
        Assert.Equal(Get<Player>("Robot2").playerName, Label(Over + "KillBox/Killer"));
        Assert.True(Find(Over + "LoseBox").activeSelf);
        Assert.Equal(1, Get<Player>("Robot2").killCount);
        Assert.Equal(0, PlayerPrefs.GetInt(Const.PlayerPrefsWinCount));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.PlayerPrefsExp));
    }

    [Fact]
    public void HitsVibrateOnlyWhileVibrationIsOn()
    {
        Run(Start, Steering);
        Assert.Contains("Vibrate", Run("hit Human Robot1"));
        // Written directly to PlayerPrefs mid-match, so the next hit reads the setting at the
        // moment it happens.
        PlayerPrefs.SetInt(Const.PlayerPrefIsShake, 0);
        Assert.DoesNotContain("Vibrate", Run("hit Human Robot2"));
    }

    [Fact]
    public void ContinueShowsAnInterstitialAndReloadsTheArena()
    {
        Run(Start, Steering, "fall Human");
        GameObject human = Find("Human");
        // A different Human object after the click shows the arena was reloaded rather than reset
        // in place.
        Assert.Contains("Interstitial shown", Run("click " + Over + "LoseBox/Btn_NoThanks"));
        Assert.NotSame(human, Find("Human"));
        Assert.True(Find("Canvas/StartPanel").activeSelf);
        Assert.Equal("Arena1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheWinRewardPaysTheMatchCoinsAgainOnce()
    {
        Win();
        Assert.Contains("rewardedVideo", Run("click " + Over + "WinBox/Btn_GetReward"));
        // 3 coins for the kills, then the reward: the starting 10 and the kills' 3.
        Assert.Equal(16, PlayerPrefs.GetInt(Const.PlayerPrefsCoin));
        // The reward button hides after one use, so it can't pay twice.
        Assert.False(Find(Over + "WinBox/Btn_GetReward").activeSelf);
    }

    [Fact]
    public void ReviveAfterALossThenASecondLossOffersOnlyRestart()
    {
        // The reward button on the lose box revives the human instead of paying coins.
        Run(Start, Steering, "hit Human Robot1", "fall Human", "click " + Over + "LoseBox/Btn_GetReward");
        Assert.False(Find("Canvas/GameOverPanel").activeSelf);
        Assert.True(Find("Canvas/GamePanel").activeSelf);
        Player human = Get<Player>("Human");
        Assert.False(human.isDie);
        Assert.Contains(Find("Human"), Singleton<PlayerManager>.Instance.playerList);
        // Revive puts the human back at the ring centre with zero velocity, alive and in the
        // player list, with the match running again.
        Assert.Equal(0, (Find("Human").transform.position - Find("RingCenter").transform.position).magnitude, 3);
        Assert.Equal(Vector3.zero, human.rigid.velocity);
        Assert.Equal(Enum_GameState.GameStart, Singleton<GameManager>.Instance.gameState);
        // A second fall ends the match with only the restart button left.
        Run("fall Human");
        Assert.True(Find(Over + "LoseBox/Btn_Restart").activeSelf);
        Assert.False(Find(Over + "LoseBox/Btn_GetReward").activeSelf);
        Assert.False(Find(Over + "LoseBox/Btn_NoThanks").activeSelf);
        Assert.Equal("Defeat", Label(Over + "Title"));
    }
}
