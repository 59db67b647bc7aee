/*
 * Shows a model of the gun whose index is saved under "MaxGunNow" when "NewGunModelShow" is
 * broadcast, and hides it on "NewGunModelClose". The model is drawn by this object's camera,
 * placed 100 depth above the UI camera.
 */
using DG.Tweening;
using UnityEngine;

public class NewGunModel : MonoBehaviour 
{ 
	private DOTweenAnimation RoateGameGun;

	private void Awake ()
	{
	 	RoateGameGun = transform.GetComponentInChildren<DOTweenAnimation>();
	}

	void Start ()
	{
		// Listeners are added in Start and stay registered after Closethis deactivates the object,
		// which is how a later message can turn it back on.
		GameFrameWork.Messenger.AddListener("NewGunModelShow", ShowThis);
		GameFrameWork.Messenger.AddListener("NewGunModelClose", Closethis);
	}

	private void ShowThisMaxGunModel()
	{
		transform.SetAsLastSibling();
		int gunNum = GameFrameWork.UserFileData.GetInstance().GetIntForKey("MaxGunNow");
		string id = DateManager.GetInstance.SomeGunsSomeDate(gunNum,(int)DateManager.TagOgGunDate.Model);
		string Name = ModelCsvDate.Getinstance().ValueGet(id,ModelCsvDate.TagOfCSV.Name);
		if (RoateGameGun.transform.childCount >= 1 && RoateGameGun.transform.GetChild(0).name == Name) {
			return;
		}
		float roportion =float.Parse(ModelCsvDate.Getinstance().ValueGet(id,ModelCsvDate.TagOfCSV.Roportion));
		
		GameObject obj = FactoryManager.assetFactory.ShowGunsLoad(Name);
		obj.name = Name;
		obj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
		obj.transform.parent = RoateGameGun.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one * roportion;
		obj.SetActive(true);

		// Destroy is deferred to the end of the frame, so childCount and the child indices stay
		// stable while this loop runs.
		for (int i = 0; i < RoateGameGun.transform.childCount; i++)
		{
			if (RoateGameGun.transform.GetChild(i).name != Name) {
				Destroy(RoateGameGun.transform.GetChild(i).gameObject);
			}
		}
	}

	private void Closethis()
	{
		transform.gameObject.SetActive(false);
	}

	private void ShowThis()
	{
		transform.gameObject.SetActive(true);
		ShowThisMaxGunModel();
		transform.GetComponent<Camera>().depth = GameObject.FindGameObjectWithTag("_TagUICamera").GetComponent<Camera>().depth + 100f;
	}
	
}
