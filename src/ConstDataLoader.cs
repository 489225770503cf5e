/*
 * Loads constant records of type T from one or more loader components into ConstData<T>'s shared
 * dict and list, then finishes once. Each loader merges its items in Awake and bumps a shared
 * counter. The primary loader counts every ConstDataLoader<T> in its own hierarchy, itself
 * included, and LoadComplete runs as soon as the counter reaches that count, whichever loader gets
 * there last. After completion, any new loader destroys itself without merging.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ConstDataLoader<T> : MonoBehaviour where T : ConstData<T>
{
    public bool debugModel;
    public static int currentLoadCount = 0;
    public static bool isLoadComplete = false;
    public static System.Action loadCompleteCallback;
    public bool isPrimary = false;

    public List<T> items;
    public static int childCount = 0;

    void Awake()
    {
        if (isLoadComplete) {
            Destroy(gameObject);
            return;
        }

        PrepareData();
        if (isPrimary) {
            loadCompleteCallback = LoadComplete;
            cCount = 0;
            GetConstCount(transform);
            childCount = cCount;
            // Example: a primary with two child loaders gives childCount 3; if both children
            // already woke, currentLoadCount is 3 here and loading finishes at once.
            if (currentLoadCount >= childCount) {
                LoadComplete();
            }
        }
        else {
            // The callback is the primary's LoadComplete, so it destroys the primary's GameObject;
            // if the primary has not woken yet, the callback is null and the primary completes by
            // itself later.
            if (loadCompleteCallback != null && currentLoadCount >= childCount) {
                loadCompleteCallback();
            }
            Destroy(gameObject);
        }
    }
    int cCount;

    void GetConstCount(Transform t)
    {
        if (t.GetComponent<ConstDataLoader<T>>() != null) {
            cCount++;
        }
        for (int i = 0; i < t.childCount; i++) {
            GetConstCount(t.GetChild(i));
        }
    }

    public virtual void PrepareData()
    {
        if (ConstData<T>.dict == null) {
            ConstData<T>.dict = new Dictionary<string, T>();
        }
        if (ConstData<T>.list == null) {
            ConstData<T>.list = new List<T>();
        }
        for (int i = 0; i < items.Count; i++) {
            // A duplicate id is skipped, so the first loader to register an id keeps it.
            if (!ConstData<T>.dict.ContainsKey(items[i].id)) {
                ConstData<T>.list.Add(items[i]);
                ConstData<T>.dict[items[i].id] = items[i];
            }
        }
        currentLoadCount++;
    }

    public virtual void LoadComplete()
    {
        if (ConstData<T>.list == null) {
            ConstData<T>.list = new List<T>();
        }
        if (ConstData<T>.dict != null) {
            // Rebuilds the list in id order using the default string comparer, so after loading
            // GetIndex follows that order rather than load order.
            ConstData<T>.list = ConstData<T>.dict.OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
        }
        isLoadComplete = true;
        if (debugModel) {
            DCLog.Log(gameObject.name + " Load : " + ConstData<T>.list.Count);
            for (int i = 0; i < ConstData<T>.list.Count; i++)
            {
                DCLog.Log(" --> " + ConstData<T>.list[i].id);
            }
        }
        Destroy(gameObject);
    }

}
