/*
 * Moves a flying monster straight toward the spot where the player stood when the state began,
 * turning only around the vertical axis. It hands over to Shoot once within attack radius.
 * Shoot-type monsters switch on their first update wherever they are.
 */
using UnityEngine;

public class MonsterStatus_Fly : IStatus
{
    /// <summary>
    /// 绑定动画名
    /// </summary>
    private MonsterCharacter mCharacter;
    public string mAnimName
    {
        get
        {
            return "run";
        }
    }

    private bool activeWalk;
    private Vector3 playerTargetPos;
    public void OnEnter(CharacterBase character)
    {
        mCharacter = character as MonsterCharacter;
        playerTargetPos = PlayerMag.Instance.mTran.position;
        lookAtPos = playerTargetPos;
        Vector3 dir = playerTargetPos - mCharacter.mTran.position;
        // moveDir is a fixed step added on each OnUpdate and is not scaled by Time.deltaTime;
        // MoveSpeed 5 gives 0.05 units per frame.
        moveDir = dir.normalized * mCharacter.MoveSpeed * 0.01f;
        if (Vector3.SqrMagnitude(dir) > mCharacter.AttackRadiusSqr)
        {
            character.mAnim.CrossFade(mAnimName);
            activeWalk = true;
        }
        else
        {
            activeWalk = false;
            mCharacter.SetStatus(CharacterBase.StatusType.Shoot);
        }


    }

    private Vector3 lookAtPos;

    Vector3 moveDir;
    public void OnUpdate(CharacterBase character)
    {
        // Setting the target's height to the monster's own keeps LookAt from tilting it up or
        // down.
        lookAtPos.y = mCharacter.mTran.position.y;

        mCharacter.mTran.LookAt(lookAtPos, Vector3.up);
        
        if (Vector3.SqrMagnitude(playerTargetPos - mCharacter.mTran.position) <= mCharacter.AttackRadiusSqr||mCharacter.monsterType == MonsterCharacter.MonsterType.Shoot)
        {
            activeWalk = false;
            mCharacter.SetStatus(CharacterBase.StatusType.Shoot);
        }
        if (activeWalk)
            mCharacter.mTran.position += moveDir;

    }

    public void OnExit(CharacterBase character)
    {
    }
}
