/*
 * Runs a monster's attack cycle: it stands until AttavkTime has passed, then plays attack001 and
 * fires once, going back to stand after the clip has run. If ShootEffectPath is set, its muzzle
 * effect is shown after a delay and the shot follows AttackDelayTime later; otherwise the shot is
 * simply scheduled AttackDelayTime ahead. Shoot calls the monster's Attack either at once or when
 * a reused bullet's Go callback runs. A Burst monster without a muzzle effect stops cycling after
 * its first shot.
 */
using UnityEngine;

public class MonsterStatus_Shoot : IStatus
{
    private float shootAnimTime;
    private float preShootTime;
    private float tempShootTime;
    /// <summary>
    /// 绑定动画名
    /// </summary>
    public string mAnimName
    {
        get
        {
            return "attack001";
        }
    }
    private MonsterCharacter mCharacter;


    private GameObject shootEffectObj;
    private float shootEffectDelayTime;
    private MonsterBullet BulletEffectObj;
    private float bulletSpeed;

    private Transform shootParent;
    private float effectDelayTime;

    private bool IsBurst;

    public void OnEnter(CharacterBase character)
    {
        character.mAnim.CrossFade("stand");
        mCharacter = character as MonsterCharacter;
        shootAnimTime = character.mAnim[mAnimName].length;
        tempShootTime = 0;
        preShootTime = 0;
        shootParent = UnityEngineExtend.GetChildByName(mCharacter.mTran, "E_wq");

        if (!string.IsNullOrEmpty(mCharacter.ShootEffectPath) && shootEffectObj == null)
        {


            // ShootEffectPath reads "name#delay", so "name#0.3" shows the effect 0.3 seconds into
            // the attack phase. The effect object is built once and kept for later entries.
            string[] strs = mCharacter.ShootEffectPath.Split('#');
            shootEffectDelayTime = float.Parse(strs[1]);
            GameObject effectobj = FactoryManager.assetFactory.EffectGet(strs[0]);

            shootEffectObj = UnityEngineExtend.CreateLocalChild(shootParent.gameObject, effectobj);
            shootEffectObj.SetActive(false);
        }



    }
    private bool isAttacked;
    public void OnUpdate(CharacterBase character)
    {
        tempShootTime += Time.deltaTime;

        if (tempShootTime >= mCharacter.AttavkTime && IsBurst==false)
        {
            if(shootEffectObj)
            {
                // Once shown, the effect stays active until ReSetShootStatus hides it, so only one
                // shot is scheduled per cycle.
                if (!shootEffectObj.activeSelf)
                {
                    effectDelayTime += Time.deltaTime;
                    if (effectDelayTime >= shootEffectDelayTime)
                    {
                        shootEffectObj.SetActive(true);
                        TimerBehaviour.SetTimer(mCharacter.gameObject, mCharacter.AttackDelayTime * 1000, (object args) =>
                        {
                            if (mCharacter.RandomInt() < mCharacter.ProbabilityAttackVideo)
                            {
                                SoundManager.Instance.PlayAudioOnce(mCharacter.AudioAttack);
                            }
                            Debug.Log("****" + mCharacter.AudioAttack);
                            Shoot();
                        });
                    }
                }
            }
            else
            {
                if (!isAttacked)
                {
                   
                    TimerBehaviour.SetTimer(mCharacter.gameObject, mCharacter.AttackDelayTime * 1000, (object args) =>
                    {
                        if (mCharacter.monsterType == MonsterCharacter.MonsterType.Burst)
                        {
                            IsBurst=true;
                        }
                        if (mCharacter.RandomInt() < mCharacter.ProbabilityAttackVideo)
                        {
                            SoundManager.Instance.PlayAudioOnce(mCharacter.AudioAttack);
                        }

                        Shoot();
                    });
                    // isAttacked does the same for monsters without a muzzle effect.
                    isAttacked = true;
                }
            }
           
            character.mAnim.CrossFade(mAnimName);
            // With AttavkTime 2 and a 1 second clip, the first shot comes at 2 seconds and the
            // reset at 3. Setting the timer back to the clip length makes each later cycle last
            // AttavkTime, here 2 seconds.
            if (tempShootTime>=mCharacter.AttavkTime+shootAnimTime)
            {
                tempShootTime = shootAnimTime;
                character.mAnim.CrossFade("stand");
                ReSetShootStatus();
            }
        }
        
    }
    private void Shoot()
    {
        if (string.IsNullOrEmpty(mCharacter.BulletEffectPath))
        {
            mCharacter.Attack();
            return;
        }
        string[] strs = mCharacter.BulletEffectPath.Split('#');
        // BulletEffectPath reads "name#time#delay", so with "name#0.5#0.2" the bullet is launched
        // 0.2 seconds later and Go receives 1/0.5 = 2.
        float bulletDelayTime = float.Parse(strs[2]);
        if (BulletEffectObj == null && !string.IsNullOrEmpty(mCharacter.BulletEffectPath))
        {
            bulletSpeed = 1 / float.Parse(strs[1]);
            GameObject effectobj = FactoryManager.assetFactory.EffectGet(strs[0]);
            // The bullet object is created on the first shot and reused, and it is hidden again
            // once its Go callback runs.
            BulletEffectObj = GameObject.Instantiate(effectobj).AddComponent<MonsterBullet>();
        }
        TimerBehaviour.SetTimer(mCharacter.gameObject, bulletDelayTime * 1000, (object args) =>
        {
            // The target is the scene camera's position at launch time.
            Vector3 playerPos = GameScript.Instance.ScenesCamera.transform.position;
            BulletEffectObj.SetActive(true);
            BulletEffectObj.Go(shootParent.transform.position, playerPos, bulletSpeed, () =>
            {
                mCharacter.Attack();
                BulletEffectObj.SetActive(false);
            });
        });
    }

    private void ReSetShootStatus()
    {
        effectDelayTime = 0;
        isAttacked = false;
        if (shootEffectObj)
            shootEffectObj.SetActive(false);
    }
    public void OnExit(CharacterBase character)
    {
        // Resetting the timer here means the next entry waits the full AttavkTime again.
        tempShootTime = 0;
        ReSetShootStatus();
    }


}
