/*
 * Keeps one pool of reusable GameObjects for each enum value, each pool filled from its own
 * prefab. Start pairs enumList and prefabList by index into poolDiction and pre-creates
 * StartIntPool inactive copies for each entry. GetInstance then hands out an inactive copy, and
 * grows that pool when every copy is in use. An object goes back to its pool simply by being
 * deactivated.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnumPool<Enum, T> : MonoBehaviour where T : MonoBehaviour
{

    public List<Enum> enumList;

    public List<EnumToPrefab> prefabList;

    public Dictionary<Enum, EnumToPrefab> poolDiction = new Dictionary<Enum, EnumToPrefab>();

    void Awake()
    {

    }

    void Start()
    {
        // The two lists are matched by index, so they must be the same length; Dictionary.Add also
        // throws if an enum value appears twice.
        if (enumList.Count != prefabList.Count)
            throw new Exception("Need match correct enum to prefab");

        for (int i = 0; i < enumList.Count; i++)
        {
            poolDiction.Add(enumList[i], prefabList[i]);
        }

        for (int i = 0; i < enumList.Count; i++)
        {
            Enum mEnum = enumList[i];
            List<GameObject> pools = poolDiction[mEnum].poolList;
            int startCount = poolDiction[mEnum].StartIntPool;
            for (int j = 0; j < startCount; j++)
            {
                GameObject gm = CreateAGameObjectAtStart(mEnum);
                pools.Add(gm);
            }
        }
    }

    /// <summary>
    /// Any call made before Start has filled poolDiction throws for every key. Example: with
    /// StartIntPool at 2 and both copies active, a third call instantiates a new copy and keeps it
    /// in the pool.
    /// </summary>
    public T GetInstance(Enum mEnum)
    {
        List<GameObject> pools = poolDiction[mEnum].poolList;

        foreach (var item in pools)
        {
            if (item.activeInHierarchy == false)
            {
                item.SetActive(true);
                return item.GetComponent<T>();
            }
        }

        T newGameObject = CreateGameObject(mEnum);
        pools.Add(newGameObject.gameObject);

        return newGameObject;
    }

    private T CreateGameObject(Enum mEnum)
    {
        GameObject prefab = poolDiction[mEnum].prefab;
        GameObject gameObject = Instantiate(prefab);
        gameObject.transform.SetParent(this.transform);
        return gameObject.GetComponent<T>();
    }

    private GameObject CreateAGameObjectAtStart(Enum mEnum)
    {
        GameObject prefab = Instantiate(poolDiction[mEnum].prefab);
        prefab.transform.SetParent(this.transform);
        // It starts hidden so that the first GetInstance sees it as free.
        prefab.SetActive(false);
        return prefab;
    }
}

[Serializable]
public class EnumToPrefab
{
    public GameObject prefab;
    public int StartIntPool;
    public List<GameObject> poolList = new List<GameObject>();

    public void Add(GameObject g)
    {
        poolList.Add(g);
    }
}
