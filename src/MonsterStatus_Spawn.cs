/*
 * Spawns a ground monster at full Scale at once, plays enter001 and may play its birth sound. Each
 * frame it turns to face the player's entry position, and it switches to Walk once the clip's
 * length has passed.
 */
using UnityEngine;

public class MonsterStatus_Spawn : IStatus
{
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
    public void OnEnter(CharacterBase character)
    {
        MonsterCharacter mCharacter = character as MonsterCharacter;
        mCharacter.mTran.localScale = Vector3.one*mCharacter.Scale;
        character.mAnim.Play(mAnimName);
        animTime = character.mAnim[mAnimName].length;
        playerTargetPos = PlayerMag.Instance.mTran.position;
        tempSpawnTime = 0;
        if(mCharacter.RandomInt()<mCharacter.ProbabilitySpawnVideo)
        {
            SoundManager.Instance.PlayAudioOnce(mCharacter.AudioBirth);
        }
    }

    public void OnUpdate(CharacterBase character)
    {
        // The target keeps its own height, so unlike the flying spawn this monster can tilt toward
        // it.
        character.mTran.LookAt(playerTargetPos, Vector3.up);
        tempSpawnTime += Time.deltaTime;
        if (tempSpawnTime >= animTime)
        {
            character.SetStatus(CharacterBase.StatusType.Walk);           
        }
    }

    public void OnExit(CharacterBase character)
    {
    }
}
