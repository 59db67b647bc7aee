/*
 * Base for characters driven by state objects. SetStatus calls OnExit on the old state, looks the
 * new one up in StatusDic and calls OnEnter, and Update forwards OnUpdate every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterBase : MonoBehaviour
{

    public Transform mTran;
    public Animation mAnim;
    public enum StatusType
    {
        Spawn,//出生
        Idle,//等待
        Walk,//走路
        Shoot,//射击
        BeAtk,//被攻击
        Death,//死亡
    }
    public StatusType currentStatusType;
    protected Dictionary<StatusType, IStatus> StatusDic = new Dictionary<StatusType, IStatus>();
    public IStatus currentStatus;

    public void SetStatus(StatusType type)
    {
        if (currentStatus != null)
        {
            currentStatus.OnExit(this);
        }

        currentStatusType = type;

        // Subclasses must register every state in StatusDic first; a missing key throws
        // KeyNotFoundException.
        currentStatus = StatusDic[type];
        currentStatus.OnEnter(this);
    }

    void Update()
    {
        if (currentStatus != null)
        {
            currentStatus.OnUpdate(this);
        }
    }
}
