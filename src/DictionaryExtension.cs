/*
 * Extension methods that let Dictionary reads, writes and removals go through without an existence
 * check for the key.
 */
using System.Collections.Generic;

/// <summary>
/// 字典数组的扩展工具
/// </summary>
public static class DictionaryExtension 
{
    /// <summary>
    /// 根据下标找数据
    /// </summary>
    public static Tvalue TryGet<Tkey,Tvalue>(this Dictionary<Tkey,Tvalue> dict,Tkey key)
    {
        // When the key is absent, temp stays default, so a missing key reads as null or 0 and
        // cannot be told apart from a stored default.
        Tvalue temp;
        dict.TryGetValue(key, out temp);
        return temp;
    }
    /// <summary>
    /// 如果存在就修改值,不存在就增加值
    /// </summary>
    public static void AddData<Tkey,Tvalue>(this Dictionary<Tkey,Tvalue>dict,Tkey key,Tvalue value)
    {
        if (dict.ContainsKey(key))
        {
            dict[key] = value;
        }
        else
        {
            dict.Add(key, value);
        }
    }
    /// <summary>
    /// 判断是否存在,存在就删除
    /// </summary>
    public static void RemoveKey<Tkey,Tvalue>(this Dictionary<Tkey,Tvalue>dic,Tkey key)
    {
        if (dic.ContainsKey(key))
        {
            dic.Remove(key);
        }
    }
}
