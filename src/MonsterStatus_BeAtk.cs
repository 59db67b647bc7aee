/*
 * Hit-reaction status for monsters. On entry it plays the hit clip and, by chance, the hit sound.
 * Each update keeps the hit clip playing until its length has elapsed, then stands for idleTime
 * seconds and switches to Walk. OnExit resets the stand timer.
 */
using UnityEngine;

public class MonsterStatus_BeAtk : IStatus
{

    public string mAnimName
    {
        get { return "hit001"; }
    }

    float mAnimTime;
    float tempBeatkTime;
    float idleTime = 1;
    float tempIdleTime;
    MonsterCharacter mCharacter;

    public void OnEnter(CharacterBase character)
    {
        mCharacter = character as MonsterCharacter;
        mAnimTime = character.mAnim[mAnimName].length;
        tempBeatkTime = 0;
        character.mAnim.CrossFade(mAnimName);
        // RandomInt returns 0–99, so a probability of 100 always plays the sound and 0 never does.
        if (mCharacter.RandomInt() < mCharacter.ProbabilityByAttackVideo)
        {
            SoundManager.Instance.PlayAudioOnce(mCharacter.AudioByAttack, null);
        }
    }

    public void OnUpdate(CharacterBase character)
    {   
        tempBeatkTime += Time.deltaTime;
        if (tempBeatkTime >= mAnimTime)//受击动画播放完毕
        {
            character.mAnim.CrossFade("stand");
            tempIdleTime += Time.deltaTime;
            if (tempIdleTime >= idleTime)
            {
                character.SetStatus(CharacterBase.StatusType.Walk);
                tempBeatkTime = 0;
            }
            //受击动画播放完了 切换到静态动画状态 站立idleTime时间然后进入走动
        }
		else
		{
            character.mAnim.CrossFade(mAnimName);
		}
    }

    public void OnExit(CharacterBase character)
    {
        tempIdleTime = 0;
    }
}
