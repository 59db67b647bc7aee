/*
 * Gathers spawn points from the mesh vertices of its direct children and hands out a random one
 * for each monster type. Awake sets the static Instance and sorts the children by name prefix into
 * the Move, Stand and Fly lists, storing world-space positions. GetSpawnPos reads those lists, so
 * it needs Awake to have run.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterSpawnAreaManager : MonoBehaviour {

    List<Vector3> MoveAreaGroup = new List<Vector3>();//可移动的的区域
    List<Vector3> StandAreaGroup = new List<Vector3>();//固定射击的区域
    List<Vector3> FlyAreaGroup = new List<Vector3>();//可飞的区域
   static MonsterSpawnAreaManager instance;

    public static MonsterSpawnAreaManager Instance
    {
        get { return instance; }
        private set { instance = value; }
    }

    public GameObject Sphere;


    void Awake ()
    {
        // The last instance to run Awake becomes Instance; OnDestroy sets it back to null.
        Instance = this;
        // The lists are cleared, so calling Awake again from the context menu collects the points
        // afresh.
        MoveAreaGroup.Clear();
        StandAreaGroup.Clear();
        FlyAreaGroup.Clear();
        // Only direct children are visited. The prefixes are tested in the order Move, Stand, Fly,
        // and a child matching none of them is ignored.
        foreach (Transform item in transform)
        {
            if(item.name.StartsWith("Move"))
            {
                AddSpawnArea(item.gameObject, MoveAreaGroup);
            }
            else if (item.name.StartsWith("Stand"))
            {
                AddSpawnArea(item.gameObject, StandAreaGroup);
            }
            else if (item.name.StartsWith("Fly"))
            {
                AddSpawnArea(item.gameObject, FlyAreaGroup);
            }
        }
	}

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 添加刷怪的区域
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="addGroup"></param>
    private void AddSpawnArea(GameObject obj, List<Vector3> addGroup)
    {
        // A child without a MeshFilter makes GetComponent return null, and this line throws.
        var vertices = obj.GetComponent<MeshFilter>().mesh.vertices;

        for (int i = 0; i < vertices.Length; i++)
        {
            // TransformPoint applies the child's position, rotation and scale. A vertex that
            // appears several times in the array is added each time, which makes it likelier to be
            // picked.
            addGroup.Add(obj.transform.TransformPoint(vertices[i]));
        }
    }

    /// <summary>
    /// 怪物随机生成位置
    /// </summary>
    public Vector3 GetSpawnPos(MonsterCharacter.MonsterType monsterType)
    {
        Vector3 vector3;
        int RandomIndex = 0;
        // Shoot uses Stand points, Fly uses Fly points, and every other type uses Move points. An
        // empty list gives Random.Range(0, 0), which returns 0, and indexing that list then throws
        // ArgumentOutOfRangeException.
        switch (monsterType)
        {
            case MonsterCharacter.MonsterType.Shoot:
                // int Random.Range excludes the upper bound, so any point of the list may be picked.
                RandomIndex = Random.Range(0, StandAreaGroup.Count);
                vector3 = StandAreaGroup[RandomIndex];
                break;
            case MonsterCharacter.MonsterType.Fly:
                RandomIndex = Random.Range(0, FlyAreaGroup.Count);
                vector3 = FlyAreaGroup[RandomIndex];
                break;
            default:
                RandomIndex = Random.Range(0, MoveAreaGroup.Count);
                vector3 = MoveAreaGroup[RandomIndex];
                break;
        }
        
        return vector3;
    }


    [ContextMenu("GetPos")]
    void GetPos()
    {
        Awake();
    }

}
