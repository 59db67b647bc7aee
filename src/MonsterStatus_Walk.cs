/*
 * Walks a ground monster toward the player, re-reading the player's position and turning to face
 * it each frame. It switches to Shoot once within attack radius, and Shoot-type monsters switch on
 * their first update.
 */
using UnityEngine;

public class MonsterStatus_Walk : IStatus
{
    /// <summary>
    /// 绑定动画名
    /// </summary>
    public string mAnimName
    {
        get
        {
            return "run";
        }
    }
    private MonsterCharacter mCharacter;

    private bool activeWalk;
    private Vector3 playerTargetPos;

    public void OnEnter(CharacterBase character)
    {
        mCharacter = character as MonsterCharacter;
        playerTargetPos = PlayerMag.Instance.mTran.position;
        Vector3 dir = playerTargetPos - mCharacter.mTran.position;
        // Translate moves in the monster's local space by default, so a forward step follows its
        // facing; MoveSpeed 5 gives 0.05 units per frame.
        moveDir = Vector3.forward  * mCharacter.MoveSpeed * 0.01f;
        if (Vector3.SqrMagnitude(dir) > mCharacter.AttackRadiusSqr)
        {
            // Monsters without a run clip still walk, just without the animation.
            if (character.mAnim.GetClip(mAnimName) != null)
            {
                character.mAnim.CrossFade(mAnimName);
            }
            activeWalk = true;
        }
        else
        {
            activeWalk = false;
            mCharacter.SetStatus(CharacterBase.StatusType.Shoot);
        }
    }

    Vector3 moveDir;
    public void OnUpdate(CharacterBase character)
    {
        playerTargetPos = PlayerMag.Instance.mTran.position;
        mCharacter.mTran.LookAt(playerTargetPos, Vector3.up);
        
        if (Vector3.SqrMagnitude(playerTargetPos - mCharacter.mTran.position) <= mCharacter.AttackRadiusSqr||mCharacter.monsterType == MonsterCharacter.MonsterType.Shoot)
        {
            activeWalk = false;
            mCharacter.SetStatus(CharacterBase.StatusType.Shoot);
        }
        if (activeWalk)
            mCharacter.mTran.Translate(moveDir);
    }

    public void OnExit(CharacterBase character)
    {
    }
}
