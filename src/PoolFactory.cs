/*
 * Object pool for a single prefab. Start pre-creates StartPoolNumber inactive copies as children
 * of this object. GetInstance reactivates the first inactive copy or instantiates a new one, and
 * GetAllActive lists the copies in use. An object is released by deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PoolFactory<T> : MonoBehaviour where T : MonoBehaviour
{
    public GameObject instacePrefab;

    [SerializeField] private int StartPoolNumber;
    List<GameObject> pools = new List<GameObject>();

    void Start()
    {
        for (int i = 0; i < StartPoolNumber; i++)
        {
            CreateAGameObjectAtStart();
        }
    }

    /// <summary>
    /// Searches in creation order, so older copies are reused first; the pool only grows and never
    /// shrinks.
    /// </summary>
    public T GetInstance()
    {
        foreach (var item in pools)
        {   
            if(item.activeInHierarchy == false)
            {
                item.SetActive(true);
                return item.GetComponent<T>();
            }
        }
        T newGameObject = CreateGameObject();
        pools.Add(newGameObject.gameObject);
        return newGameObject;
    }

    private T CreateGameObject()
    {
        GameObject gameObject = Instantiate(instacePrefab);
        gameObject.transform.SetParent(this.transform);
        return gameObject.GetComponent<T>();
    }

    private void CreateAGameObjectAtStart()
    {
        GameObject prefab = Instantiate(instacePrefab);
        prefab.transform.SetParent(this.transform);
        prefab.SetActive(false);
        pools.Add(prefab);
    }

    /// <summary>
    /// Returns a new list on each call, so callers can deactivate items while iterating over it.
    /// </summary>
    public List<GameObject> GetAllActive()
    {
        List<GameObject> visibleList = new List<GameObject>();
        foreach (var item in pools)
        {
            if(item.activeInHierarchy)
            {
                visibleList.Add(item);
            }
        }
        return visibleList;
    }
}
