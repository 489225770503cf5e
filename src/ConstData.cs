/*
 * Base type for id-keyed constant records that ConstDataLoader<T> fills; because dict and list are
 * static in a generic class, each record type T has its own separate table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ConstData<T>
{
    public static Dictionary<string, T> dict;
    public static List<T> list;

    public string id;

    public static int GetIndex(string id)
    {
        for (int i = 0; i < list.Count; i++) { 
            if (id == (list[i] as ConstData<T>).id) {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Matches by reference rather than by id, and like the overload above needs list to be
    /// non-null.
    /// </summary>
    public static int GetIndex(ConstData<T> cData)
    {
        for (int i = 0; i < list.Count; i++) {
            if ((list[i] as ConstData<T>) == cData) {
                return i;
            }
        }
        return -1;
    }
}
