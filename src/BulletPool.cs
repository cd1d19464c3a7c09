/*
 * Keeps a pool of bullet instances for each bullet type, keyed by the BulletType's string name.
 * Awake fills it with MinNumPoolObject inactive copies of each prefab in ListBulletPrefab.
 * GetBullet activates and returns the first inactive instance of the requested type. When every
 * instance is active, it grows the pool with a new copy. An instance becomes reusable as soon as
 * its GameObject is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletPool : MonoBehaviour 
{
	public static BulletPool Instance;
	public int MinNumPoolObject;

    public List<BaseBullet> ListBulletPrefab;

    public Dictionary<string, List<BaseBullet>> _listBullet;

    void Awake()
    {
        Instance = this;
        _listBullet = new Dictionary<string, List<BaseBullet>>();
        CreateListObjPool();
    }

    void CreateListObjPool()
    {
        foreach (var bullet in ListBulletPrefab)
        {
            List<BaseBullet> listObj = new List<BaseBullet>();
            for (int i = 0; i < MinNumPoolObject; i++)
            {
                var item = Object.Instantiate(bullet) as BaseBullet;
                item.transform.SetParent(transform);
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);
                listObj.Add(item);
            }
            // Dictionary.Add throws on a duplicate key, so two prefabs with the same BulletType
            // make Awake fail.
            _listBullet.Add(bullet.BulletType.ToString(), listObj);
        }
    }

    BaseBullet GetBulletPrefab(BaseBullet.Type type)
    {
        foreach (var bullet in ListBulletPrefab)
        {
            if (bullet.BulletType == type)
            {
                return bullet;
            }
        }
        return null;
    }
    public BaseBullet GetBullet(BaseBullet.Type type)
    {
        // Indexing throws KeyNotFoundException for a type that has no prefab in ListBulletPrefab.
        var listObj = _listBullet[type.ToString()];
        foreach (var item in listObj)
        {
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
                return item;
            }
        }
        var obj = Object.Instantiate(GetBulletPrefab(type)) as BaseBullet;
        obj.transform.SetParent(transform);
        obj.transform.localScale = Vector3.one;
        obj.gameObject.SetActive(true);
        listObj.Add(obj);
        return obj;
    }
}
