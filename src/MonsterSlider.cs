/*
 * Gives each enemy a health bar. The static accessor finds the one MonsterSlider in the scene on
 * first use, so one must exist. Each GreatSlider call builds a bar from the BloodSlider prefab and
 * points it at the enemy's E_top. It hands the bar to the enemy and parents it under this object.
 * The MonsterCharacter overload also sets the bar's image from the enemy's resID.
 */
using UnityEngine;
using GameFrameWork;

public class MonsterSlider : MonoBehaviour
{
    protected static MonsterSlider M_Instance;
    public static MonsterSlider GetInstance
    {
        get
        {
            if (M_Instance == null)
            {
                M_Instance = FindObjectOfType(typeof(MonsterSlider)) as MonsterSlider;
                M_Instance.Init();
            }
            return M_Instance;
        }
    }
    void Init()
    {
    }

    /// <summary>
    /// Holds only the most recent bar; each enemy keeps its own reference.
    /// </summary>
    SliderItem SliderBlood;
    public void GreatSlider(Monster monster)
    {
        SliderBlood = FactoryManager.assetFactory.OtherGame("Prefabs/DontDes/BloodSlider").transform.GetComponent<SliderItem>();
        SliderBlood.monsterTran = monster.E_top;
        monster.Bloodslider = SliderBlood;
        SliderBlood.transform.parent = transform;
        // Assigning parent keeps world scale, so local scale is reset to 1 under this object.
        SliderBlood.transform.localScale = new Vector3(1, 1, 1);
    }

    public void GreatSlider(MonsterCharacter monster)
    {
        SliderBlood = FactoryManager.assetFactory.OtherGame("Prefabs/DontDes/BloodSlider").transform.GetComponent<SliderItem>();
        SliderBlood.monsterTran = monster.E_top;
        monster.sliderItem = SliderBlood;
        SliderBlood.transform.parent = transform;
        SliderBlood.transform.localScale = new Vector3(1, 1, 1);
        SliderBlood.SetImgOfMonsterType(monster.resID);
    }


}
