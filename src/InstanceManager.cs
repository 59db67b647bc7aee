/*
 * Generic singleton base: Instance returns the T set by the latest Awake, or creates a GameObject
 * holding a new T when none exists. Each Awake keeps its object across scene loads and registers
 * it once with InstanceManager's list.
 */
using System.Collections.Generic;
using System;  
using UnityEngine;
public abstract class BaseMonoInstance<T> : MonoBehaviour, InstanceInterFace where T : Component
{
	protected static T instance; 
	public static T Instance
	{
		get
		{ 
			if (instance == null)
			{ 
				// AddComponent runs Awake at once, which sets instance before the getter returns.
				instance = new GameObject(typeof(T).ToString()).AddComponent<T>();   
			}
			return instance; 
		} 
	}  
 
	protected virtual void Awake()
	{
		instance = this as T;
		DontDestroyOnLoad(gameObject);
		InstanceManager.Instance.AddInstance(this);
		      

	}
}

public class InstanceManager
{
	private static InstanceManager instance;
	public static InstanceManager Instance
	{
		get
		{
			if ( instance == null ) 
			{  
				instance = new InstanceManager();
			}
			return instance;
		}
	}


	private List<InstanceInterFace> mInstanceGroup = new List<InstanceInterFace>();

	public void AddInstance(InstanceInterFace newIn)
	{
		if (!mInstanceGroup.Contains(newIn)) 
		{
			mInstanceGroup.Add(newIn);
		}
	} 


}
