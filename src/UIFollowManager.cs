/*
 * Spawns a name label for a player and points it at that player so it follows them on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UIFollowManager : Singleton<UIFollowManager>
{
    public GameObject UIElementPrefab;

    Text nameText;
    Image flag;
    public void UIInit(GameObject player,string name)
    {
       // The prefab must have a Text as child 0, and that Text must have an Image as its own child
       // 0.
       GameObject newUIElement= Instantiate(UIElementPrefab, transform);//生成名字和旗帜
        nameText = newUIElement.transform.GetChild(0).GetComponent<Text>();//名字
        flag = nameText.transform.GetChild(0).GetComponent<Image>();
        newUIElement.GetComponent<UIFollowTarget>().tartgetGo = player;
        nameText.text = name;
        // Only non-human players store the name on their Player and get a random visible flag.
        if (!player.tag.Equals(Const.HumanTag))
        {
            player.GetComponent<Player>().playerName = name;
            flag.sprite = Singleton<PlayerManager>.Instance.RandomSprite();
            flag.gameObject.SetActive(true);
        }
    }
}
