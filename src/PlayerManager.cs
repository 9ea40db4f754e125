/*
 * Sets up a match's spinners and tracks how they grow from kills. Awake takes the face sprites
 * from DataManager, fills a pool of bot names, and gathers the tagged robots (deactivated) and the
 * human into playerList. InitPlayer labels the human and reveals one robot per tick during the
 * camera tween, each with a random face, colour and name. When the tween ends, every rigidbody is
 * released with an impulse toward the ring. AddScore later grows the killer's scale and mass and,
 * for the human, pays coins and adds them to addCoin.
 */
using System.Collections.Generic;
using UnityEngine;
public class PlayerManager : Singleton<PlayerManager>
{
    /// <summary>
    /// The list must already exist before Awake, because InitPlayerList appends to it instead of
    /// creating it; robots come first and the human last.
    /// </summary>
    public List<GameObject> playerList;
    public float m_addScale;
    public float m_addMass;
    /// <summary>
    /// Match coin reward. Start multiplies it by coinMultiple and AddScore adds kill earnings to
    /// it. For example, 10 with a multiple of 2 becomes 20 before any kills.
    /// </summary>
    public int addCoin = 10;
    public GameObject collisionEffect;
    [HideInInspector]
    public List<string> nameList;
    public GameObject spinnerPrefab;
    public List<Sprite> flags;
    [HideInInspector]
    public List<Sprite> spinnerFaces;
    /// <summary>
    /// A pool of colours that shrinks by one on each ShowRobot tick, so the colour just used is not
    /// picked again.
    /// </summary>
    public List<Color> spinnerDownColors;
    public List<Transform> randomPos;
    public GameObject[] robots;
    [HideInInspector]
    public GameObject human;
    public Transform RingCenter;
    public int initForce;
    /// <summary>
    /// Counts the robots revealed so far; it indexes robots, and the repeat stops when it reaches
    /// robots.Length.
    /// </summary>
    int shownRobotCount= 0;
    /// <summary>
    /// Index into spinnerDownColors of the colour that RandomSpinnerColor applied most recently.
    /// </summary>
    int colorIndex = 0;
    public int enermyForce;
    public int selfForce;
    public GameObject wall;

    protected override void Awake()
    {
        // load spinnerFaces

        base.Awake();
        // Depends on DataManager's Awake having run already, because Instance is set only there.
        spinnerFaces = Singleton<DataManager>.Instance.spinnerFaces;

        // names List
        nameList = new List<string>()
        {
            "Aaron",
            "Abbott",
            "Adair",
            "Adam",
            "Addison",
            "Adrian",
            "Ahern",
            "Alan",
            "Albert",
            "Baird",
            "Baldwin",
            "Bancroft",
            "Bard",
            "Barlow",
            "Barnett",
            "Baron",
            "Barret",
            "Barry",
            "Caesar",
            "Calvin",
            "Carey",
            "Carl",
            "Carr",
            "Carter",
            "Cash",
            "Cecil",
            "Cedric",
            "Duke",
            "Duncan",
            "Dunn",
            "Dwight",
            "Dylan",
            "Edmund",
            "Eli",
            "Ellis",
            "Emmanuel",
            "Ernest",
            "Fabian",
            "Felix",
            "Ferdinand",
            "Fitch",
            "Gabriel",
            "Gale",
            "Gary",
            "Gavin",
            "Hale",
            "Haley",
            "Hamiltion",
            "Hardy",
            "Harlan",
            "Ian",
            "Ingemar",
            "Ingram",
            "Ira",
            "Jerry",
            "Jesse",
            "Jim",
            "Jo",
            "John",
            "Kevin",
            "Kim",
            "King",
            "Kirk",
            "Kyle",
            "Les",
            "Lester",
            "Levi",
            "Lewis",
            "Lionel",
            "Lou",
            "Louis",
            "Mage",
            "Malcolm",
            "Mandel",
            "Nat",
            "Nathan",
            "Nathaniel",
            "Neil",
            "Nelson",
            "Ogden",
            "Oliver",
            "Omar",
            "Orville",
            "Osborn",
            "Oscar",
            "Jake",
            "Lisa",
            "Mom",
        };

        // Runs after the name pool is built. Robots are found by tag, so they must be active at
        // this point to be found.
        InitPlayerList();
    }

    private void Start()
    {
        addCoin *= Singleton<DataManager>.Instance.coinMultiple;
    }

    /// <summary>
    /// The counter n walks the coin, level and win spinner buttons in that order, so spinnerFaces
    /// must list faces in the same combined order. For example, with 3 coin buttons and the second
    /// level button unlocked, n is 4 and spinnerFaces[4] is added.
    /// </summary>
    public void RandomSpinner()
    {
        int n = 0;
        List<Sprite> list = new List<Sprite>();
        // Determine if this spinner is in the unlock list
        foreach (var obj in UIEvent.Instance.coinSpinners)
        {
            if (obj.GetComponent<SpinnerBtn>().isUnlock)
            {
                list.Add(spinnerFaces[n]);
            }
            n++;
        }
        foreach (var obj in UIEvent.Instance.levelSpinners)
        {
            if (obj.GetComponent<SpinnerBtn>().isUnlock)
            {
                list.Add(spinnerFaces[n]);
            }
            n++;
        }
        foreach (var obj in UIEvent.Instance.winSpinners)
        {
            if (obj.GetComponent<SpinnerBtn>().isUnlock)
            {
                list.Add(spinnerFaces[n]);
            }
            n++;
        }
        int index = Random.Range(0, list.Count);
        // When nothing is unlocked, Random.Range(0, 0) returns 0 and the first face is used;
        // otherwise IndexOf maps the picked sprite back to its first position.
        SetSpinner(human.transform, list.Count > 0 ? spinnerFaces.IndexOf(list[index]) : index);
    }

    void RandomSpinnerColor(GameObject spinner)
    {
        int id = Random.Range(0, spinnerDownColors.Count);
        // Records the choice so the next ShowRobot can remove this colour from the pool; the
        // spinner's parent must carry a Player component.
        colorIndex = id;
        spinner.transform.Find("Group01/Down").GetComponent<Renderer>().material.color = spinnerDownColors[id];
        spinner.transform.parent.GetComponent<Player>().ShowEffect(spinnerDownColors[id]);
    }

    // Do list initialization
    void InitPlayerList()
    {
        // FindGameObjectsWithTag returns only active objects; each robot is deactivated right
        // after so ShowRobot can reveal it later.
        robots = GameObject.FindGameObjectsWithTag(Const.RobotTag);
        human = GameObject.FindWithTag(Const.HumanTag);

        foreach (var obj in robots)
        {
            playerList.Add(obj);
            obj.SetActive(false);
        }
    
        // The human is added after all robots, so it is the last entry and counts in the reveal
        // interval.
        playerList.Add(human);
    }

    public void InitPlayer()
    {


        if (PlayerPrefs.HasKey(Const.PlayerPrefsName))
        {
            UIFollowManager.Instance.UIInit(human, PlayerPrefs.GetString(Const.PlayerPrefsName));
        }
        else
        {

            UIFollowManager.Instance.UIInit(human, LocalizationManager.GetInstance.GetValue("Player"));
        }

        // Spreads the reveals over the camera tween, starting at once. For example, tweenTime 3
        // with 6 entries in playerList gives one call every 0.5 s.
        InvokeRepeating("ShowRobot", 0, CameraFollowTarget.Instance.tweenTime / playerList.Count);

        // Physics starts only once the tween has finished.
        Invoke("SpinnerStart", CameraFollowTarget.Instance.tweenTime);



    }

    // 后台加载出现机器人
    void ShowRobot()
    {

        // Once shownRobotCount equals robots.Length this check still lets the lookup below run; the
        // repeat is cancelled at that point instead.
        if (shownRobotCount > robots.Length)
        {
            return;
        }

        robots[shownRobotCount].SetActive(true);
        int faceIndex = Random.Range(0, spinnerFaces.Count);
        // Removes the colour at colorIndex, the last one applied, before SetSpinner picks the next
        // colour.
        spinnerDownColors.Remove(spinnerDownColors[colorIndex]);

        SetSpinner(robots[shownRobotCount].transform, faceIndex);
        // 给机器人随机设置了名字
        robots[shownRobotCount].gameObject.GetComponent<Player>().playerName = RandomName();
        // RandomName removes each drawn name from nameList, so robots in one match get different
        // names unless the list holds duplicates.
        UIFollowManager.Instance.UIInit(robots[shownRobotCount], robots[shownRobotCount].gameObject.GetComponent<Player>().playerName);
        shownRobotCount++;
        if (shownRobotCount == robots.Length)
        { 
            CancelInvoke("ShowRobot");
        }
    }

    void SpinnerStart()
    {

        foreach (var player in playerList)
        {
            // isKinematic is cleared first because impulses have no effect on kinematic bodies.
            player.GetComponent<Rigidbody>().isKinematic = false;
            AddForce(player.GetComponent<Rigidbody>(), initForce);
        }
    }
    // 给陀螺设置皮肤
    public void SetSpinner(Transform parent, int index)
    {
        // 删除现有动画
        Animator temp = parent.GetComponentInChildren<Animator>();

        // Any child with an Animator is treated as the current skin and destroyed before the new
        // prefab is made.
        if (temp != null)
        {
            Destroy(temp.gameObject);
        }
        GameObject spinner = Instantiate(spinnerPrefab, parent);
        // index must be valid for spinnerFaces; callers pass a computed face index, a sibling
        // index or a random index.
        spinner.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite = spinnerFaces[index];

        RandomSpinnerColor(spinner);
        
    }

    public void AddForce(Rigidbody rig, int force)
    {
        Vector3 dir = RingCenter.position - rig.transform.position;

        // Moves the aim by up to 6 units on x and z before normalising, so each push heads roughly
        // toward RingCenter with a size of exactly force.
        dir.x += Random.Range(-6f, 6f);
        dir.z += Random.Range(-6f, 6f);

        rig.AddForce(Vector3.Normalize(dir) * force, ForceMode.Impulse);
    }

    // 用于帮助机器人寻路的方法
    public void ClearTarget()
    {

        foreach (var item in robots)
        {
            // Affects every robot, including ones not yet revealed, so each one needs a
            // PlayerAutoMove component.
            item.GetComponent<PlayerAutoMove>().navWait = 0;
        }

    }

    // pre: names has one element at least
    public string RandomName()
    {
        // Removing the drawn entry means each name is used at most once until Awake rebuilds the
        // list.
        int i = Random.Range(0, nameList.Count);
        string res = nameList[i];
        nameList.Remove(nameList[i]);
        return res;
    }


    public Sprite RandomSprite()
    {
        // Draws from three times the flag count and maps every overflow to flags[0]. For example,
        // with 4 flags, 9 of the 12 draws give flags[0] and each other flag gets 1.
        int flagIndex = Random.Range(0, flags.Count * 3);
        if (flagIndex >= flags.Count)
            return flags[0];

        return flags[flagIndex];
    }

    public void AddScore(Player killer, Player shooter)
    {
        if(killer == null || killer.isDie)
        {
            return;
        }
        // score adds the victim's score, and scale and mass grow linearly from their initial
        // values. For example, initScale 1, m_addScale 0.1 and score 3 give a uniform scale of
        // 1.2.
        killer.killCount ++;
        killer.score += shooter.score;
        Vector3 t = killer.transform.localScale;
        t.x = killer.initScale + (killer.score - 1) * m_addScale;
        t.y = t.x;
        t.z = t.x;
        killer.transform.localScale = t;
        killer.GetComponent<Rigidbody>().mass = killer.initMass + (killer.score - 1) * m_addMass;

        // Only the human's kills show the score popup and pay coins at once; the same amount is
        // also added to addCoin.
        if (killer.gameObject.tag.Equals(Const.HumanTag))
        {
            UIEvent.Instance.ShowAddScore(shooter.score);
            DataManager.Instance.ChangeCoin(shooter.score * DataManager.Instance.coinMultiple);
            addCoin += shooter.score * DataManager.Instance.coinMultiple;
        }
    }

    public void GetCoinReward()
    {
        
        // Pays the accumulated addCoin through DataManager.
        DataManager.Instance.ChangeCoin(addCoin);
    }
}
