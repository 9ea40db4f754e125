/*
 * Keeps a screen-space UI element over its target's NamePos or FlagPos child each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public enum FollowUiType
{
    Name,//名字
    Flag
}
public class UIFollowTarget : MonoBehaviour
{
    public bool isControll;
    public GameObject tartgetGo;
    public FollowUiType type;
    Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        FollowTarget();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void LateUpdate()
    {
        // LateUpdate runs after the targets have moved this frame, so the label does not lag
        // behind.
        FollowTarget();
    }
    /// <summary>
    /// 跟随玩家
    /// </summary>
    void FollowTarget()
    {
        if (tartgetGo == null)//目标未设置
        {
            // Once it is disabled, LateUpdate stops being called, so the element does not come
            // back on its own after the target is gone.
            gameObject.SetActive(false);
            return;
        }
        if (type == FollowUiType.Name)
        {
            // The target must have a child named NamePos; the label is moved 6 pixels to the left
            // of that point.
            Vector3 pos = Camera.main.WorldToScreenPoint(tartgetGo.transform.Find("NamePos").position);
            pos.x -= 6f;
            transform.position = pos;
        }
        else
        {
            transform.position = Camera.main.WorldToScreenPoint(tartgetGo.transform.Find("FlagPos").position);
        }
    }
}
