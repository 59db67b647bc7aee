/*
 * Holds a monster in its stand animation and counts the time spent idle; nothing in this state
 * switches to another one.
 */
using UnityEngine;

public class MonsterStatus_Idle : IStatus
{
    /// <summary>
    /// 绑定动画名
    /// </summary>
    private MonsterCharacter mCharacter;
    public string mAnimName
    {
        get
        {
            return "stand";
        }
    }
    public void OnEnter(CharacterBase character)
    {
        mCharacter = character as MonsterCharacter;
        character.mAnim.CrossFade(mAnimName);
        float aniLength = character.mAnim[mAnimName].length;
        currentIdleTime = 0;
    }

    private float currentIdleTime;
    public void OnUpdate(CharacterBase character)
    {
        currentIdleTime += Time.deltaTime;

    }

    public void OnExit(CharacterBase character)
    {
    }
}
