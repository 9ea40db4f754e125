using DG.Tweening;
using UnityEngine;

/// <summary>
/// On the main camera: at match start it moves from its start view to its offset from the human
/// over tweenTime, then follows the human.
/// </summary>
public class CameraFollowTarget : Singleton<CameraFollowTarget>
{
    public float tweenTime = 2;
    public Vector3 offset;
    bool isFollow;

    public void MoveToTarget()
    {
        Vector3 target = Singleton<PlayerManager>.Instance.human.transform.position + offset;
        transform.DOMove(target, tweenTime).OnComplete(() => isFollow = true);
    }

    void LateUpdate()
    {
        if (isFollow)
        {
            transform.position = Singleton<PlayerManager>.Instance.human.transform.position + offset;
        }
    }
}
