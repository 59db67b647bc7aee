/*
 * Runs a ground monster's death. Each frame it cross-fades to die001, and about 0.2 seconds before
 * that clip's length has passed it calls MonsterManager.RemoveMonster. Burst monsters first call
 * AttackDistanceMonster with their death effect, radius and ExplosiveDamage. OnEnter may also play
 * the death sound, depending on the monster's random roll.
 */
using UnityEngine;

public class MonsterStatus_Death : IStatus
{
    private float deathAnimTime;
    private float tempTime;

    private MonsterCharacter mCharacter;

    public string mAnimName
    {
        get
        {
            return "die001";
        }
    }
    public void OnEnter(CharacterBase character)
    {
        mCharacter = character as MonsterCharacter;
        deathAnimTime = character.mAnim[mAnimName].length;
        tempTime = 0;

        if (mCharacter.RandomInt() < mCharacter.ProbabilityDeadVideo)
        {
            SoundManager.Instance.PlayAudioOnce(mCharacter.AudioDie);
        }
    }

    private void ProcessDeath()
    {
        BaseMonoInstance<MonsterManager>.Instance.RemoveMonster(mCharacter.mInstanceID);
    }

    public void OnExit(CharacterBase character)
    {
    }
    public void OnUpdate(CharacterBase character)
    {
        tempTime += Time.deltaTime;
        character.mAnim.CrossFade(mAnimName);
        // With a 1.5 second clip, removal happens on the first frame at or past 1.3 seconds.
        if (tempTime >= deathAnimTime - 0.2f)
        {
            if (mCharacter.monsterType == MonsterCharacter.MonsterType.Burst)
            {
                // The radius is the square root of AttackRadiusSqr, so a value of 9 gives a radius
                // of 3.
                BaseMonoInstance<MonsterManager>.Instance.AttackDistanceMonster(mCharacter.EffectsOfDeath, Mathf.Sqrt(mCharacter.AttackRadiusSqr), mCharacter.ExplosiveDamage, mCharacter.transform.position);
                ProcessDeath();
            }
            else
            {
                ProcessDeath();
            }
            tempTime = 0;
        }
    }
}
