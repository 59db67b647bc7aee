/*
 * Drops a dead flying monster from its position to the player's height while it drifts sideways to
 * a random spot, over the length of the die001 clip. Height follows the drop curve and x and z
 * follow the ease-out curve, all driven by the same 0-to-1 progress. The monster then rests for
 * stayTime (1 second). After that it spawns its death effect if it has one, then removes itself.
 */
using UnityEngine;

public class MonsterStatus_FlyDeath : IStatus
{
    private float animTime;
    private float tempTime;
    /// <summary>
    /// 绑定动画名
    /// </summary>
    public string mAnimName
    {
        get
        {
            return "die001";
        }
    }
    private MonsterCharacter mCharacter;

    private TweenAnimationCuveData dropCuve;
    private TweenAnimationCuveData offsetCuve;
    private Vector3 fromPos;
    private Vector3 toPos;

    private Vector3 playerTargetPos;

    private float dropRate;
    public void OnEnter(CharacterBase character)
    {
        mCharacter = character as MonsterCharacter;
        dropCuve = Resources.Load<TweenAnimationCuveData>("TweenAnimationData/TweenAnimationData_DropCuve");
        offsetCuve = Resources.Load<TweenAnimationCuveData>("TweenAnimationData/TweenAnimationData_EasyOut");

        playerTargetPos = PlayerMag.Instance.mTran.position;
        // Vector3 is a struct, so fromPos and toPos start as separate copies of the current
        // position.
        fromPos = toPos = character.mTran.position;
        toPos.y = playerTargetPos.y;
        dropRate = Mathf.Abs(toPos.y - mCharacter.mTran.position.y)/10;
        character.mAnim.CrossFade(mAnimName);
        // Sideways drift is up to half the drop height: from 8 units above the player, dropRate is
        // 0.8 and x and z each shift by up to ±4.
        float roundRate = 5 * dropRate;
        toPos.x += Random.Range(-roundRate, roundRate);
        toPos.z += Random.Range(-roundRate, roundRate);
        animTime = character.mAnim[mAnimName].length;
        tempTime = 0;
        if (mCharacter.RandomInt() < mCharacter.ProbabilityDeadVideo)
        {
            SoundManager.Instance.PlayAudioOnce(mCharacter.AudioDie);
        }
    }
    private float stayTime = 1f;
    public void OnUpdate(CharacterBase character)
    {
        tempTime += Time.deltaTime;
   
        // The target is not flattened, so the falling monster also tilts toward the player.
        mCharacter.mTran.LookAt(playerTargetPos, Vector3.up);

        if (tempTime <= animTime)
        {
            float procressRate = tempTime / animTime;
            float xValue = Mathf.Lerp(fromPos.x, toPos.x, offsetCuve.GetValueByProgress(procressRate));
            float yValue = Mathf.Lerp(fromPos.y, toPos.y, dropCuve.GetValueByProgress(procressRate));
            float zValue = Mathf.Lerp(fromPos.z, toPos.z, offsetCuve.GetValueByProgress(procressRate));
            mCharacter.mTran.position = new Vector3(xValue, yValue, zValue);
        }
        else
        {
            if(tempTime>animTime+stayTime)
            {
                // Unlike ground death, the blast depends on EffectsOfDeath being set rather than
                // on monster type.
                if (!string.IsNullOrEmpty(mCharacter.EffectsOfDeath))
                {
                    BaseMonoInstance<MonsterManager>.Instance.AttackDistanceMonster(mCharacter.EffectsOfDeath, Mathf.Sqrt(mCharacter.AttackRadiusSqr), mCharacter.ExplosiveDamage, mCharacter.transform.position);
                }

                ProcessDeath();
                tempTime = 0;
            }
            
        }
    }

    private void ProcessDeath()
    {
        BaseMonoInstance<MonsterManager>.Instance.RemoveMonster(mCharacter.mInstanceID);
    }

    public void OnExit(CharacterBase character)
    {
    }
}
