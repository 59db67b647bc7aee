/*
 * Shows the selected gun's display model under the child that carries a DOTweenAnimation. It shows
 * or hides itself in response to Messenger messages.
 */
using System;
using DG.Tweening;
using UnityEngine;
using CSVDemo;
using GameFrameWork;

public class ChoseGunModel : MonoBehaviour {

	private DOTweenAnimation RoateGameGun;
	public static ChoseGunModel M_inatance;
	void Awake()
	{
		// The most recently awakened instance becomes M_inatance.
		M_inatance = this;
		RoateGameGun = transform.GetComponentInChildren<DOTweenAnimation>();
	}

	void Start () {
		// The listeners are added in Start, so they exist only after this object has been active
		// once. Closethis only hides the object and leaves the listeners registered.
		Messenger.AddListener("ChoseGunModelShow", ShowThis);
		Messenger.AddListener("ChoseGunModelClose", Closethis);
	}

	/// <summary>
	/// 换枪
	/// </summary>
	public void ChangeModel(int index)
	{
		// The index picks a gun's model key from DateManager. ModelCsvDate maps that key to the
		// prefab name and the scale, and ShowGunsLoad then looks the prefab up under that name
		// plus "_UI".
		string gunName = DateManager.GetInstance.SomeGunsSomeDate(index, (int)DateManager.TagOgGunDate.Model);
		string gameObjName = ModelCsvDate.Getinstance().ValueGet(gunName, ModelCsvDate.TagOfCSV.Name);

		//判断情况的枪械模型是否是已经在创建的对象
		if (RoateGameGun.transform.childCount >= 1 && RoateGameGun.transform.GetChild(0).name == gameObjName)
		{
			return;
		}

        float bili = float.Parse(ModelCsvDate.Getinstance().ValueGet(gunName, ModelCsvDate.TagOfCSV.Roportion)); //比例
		
		//创建模型
		GameObject gamobj = FactoryManager.assetFactory.ShowGunsLoad(gameObjName);
		// Instantiate names clones "X(Clone)". Renaming the clone to the plain name lets the
		// early-return check match it next time and keeps the loop below from destroying it.
		gamobj.name = gameObjName;
		gamobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        gamobj.transform.parent = RoateGameGun.transform;
		gamobj.transform.localPosition = Vector3.zero;
		gamobj.transform.localScale = Vector3.one * bili;
		gamobj.SetActive(true);

        //如果不是就删除另一个
        for (int i = 0; i < RoateGameGun.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay fixed during this loop. Afterwards, only children named gameObjName remain.
            if (RoateGameGun.transform.GetChild(i).name != gameObjName)
            {
                UnityEngine.Object.Destroy(RoateGameGun.transform.GetChild(i).gameObject);
            }
        }
	}

	void Closethis()
	{
		transform.gameObject.SetActive(false);
	}

	void ShowThis()
	{
		transform.gameObject.SetActive(true);
        GameFrameWork.UserFileData.GetInstance().GetIntForKey("useingGun");
	}

}
