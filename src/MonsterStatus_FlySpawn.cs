/*
 * Spawns a flying monster by growing it from zero size to its Scale over SpawnScaleTime (5
 * seconds). Each frame it plays enter001 and turns toward the player's entry position around the
 * vertical axis, then it switches to Walk.
 */
using UnityEngine;

public class MonsterStatus_FlySpawn : IStatus
{
    private float tempScaleTime;
    private float SpawnScaleTime = 5;
    private float tempSpawnTime;
    private float animTime;
    /// <summary>
    /// 绑定动画名
    /// </summary>
    public string mAnimName
    {
        get
        {
            return "enter001";
        }
    }
    private Vector3 playerTargetPos;
    private MonsterCharacter mCharacter;
    public void OnEnter(CharacterBase character)
    {
        character.mTran.localScale = Vector3.zero;
        mCharacter = character as MonsterCharacter;
        animTime = character.mAnim[mAnimName].length;
        playerTargetPos = PlayerMag.Instance.mTran.position;
        tempScaleTime = 0;
        tempSpawnTime = 0;
        if (mCharacter.RandomInt() < mCharacter.ProbabilitySpawnVideo)
        {
            SoundManager.Instance.PlayAudioOnce(mCharacter.AudioBirth);
        }
    }

    public void OnUpdate(CharacterBase character)
    {
        character.mAnim.Play(mAnimName);
        playerTargetPos.y = character.mTran.position.y;
        character.mTran.LookAt(playerTargetPos, Vector3.up);
        tempScaleTime += Time.deltaTime;
        // Clamping makes the last step land exactly on SpawnScaleTime. At 2.5 seconds the scale is
        // half of Scale, and once the time reaches 5 the else branch hands over to Walk.
        tempScaleTime = tempScaleTime > SpawnScaleTime ? SpawnScaleTime : tempScaleTime;
        if (tempScaleTime < SpawnScaleTime)
            character.mTran.localScale = Vector3.one * (tempScaleTime / SpawnScaleTime) * mCharacter.Scale;
        else
            character.SetStatus(CharacterBase.StatusType.Walk);



    }


    public void OnExit(CharacterBase character)
    {
    }
}
