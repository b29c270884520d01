/*
 * Sorts a List<int> in place, ascending, with four classic algorithms; the first three log the
 * list before and after through ListToString. QuickSort recurses on index ranges around a pivot
 * placed by QuickSort_Once, so a whole list needs begin 0 and end Count - 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 几大常用的排序算法
/// </summary>
public class Quick
{
    #region 冒泡排序
    /// <summary>
    /// 冒泡排序
    /// </summary>  1，2，7，5，3，9，0
    /// <param name="mList"></param>
    public static void BubbleSort(List<int> mList)
    {
        Debug.Log("排序前:" + ListToString(mList));
        for (int i = 0; i < mList.Count - 1; i++)
        {
            // After pass i, the i + 1 largest values sit at the end, so each pass stops earlier;
            // for 1,2,7,5,3,9,0 the first pass carries 9 to the last slot.
            for (int j = 0; j < mList.Count - 1 - i; j++)
            {
                var small = mList[j];
                var big = mList[j + 1];
                if (small > big)
                {
                    mList[j + 1] = small;
                    mList[j] = big;
                }
            }
        }
        Debug.Log("排序后:" + ListToString(mList));
    }
    #endregion


    #region 选择排序
    /// <summary>
    /// 选择排序
    /// </summary>
    /// <param name="mList"></param>
    /// 
    public static void SelectSort(List<int> mList)
    {
        //数组不存在
        if (null == mList || mList.Count < 2)
            return;
        Debug.Log(ListToString(mList));
        //需要进行n-1躺
        for (int i = 0; i < mList.Count - 1; i++)   // 0,1,2,3,4,5,6
        {
            // The swap runs every pass, even when minIdx is still i and a value is swapped with
            // itself.
            var minIdx = i;
            //需要比较n-1次
            for (var j = i + 1; j < mList.Count; j++)
            {
                // 找出最小的数的循环里，只拿当前值和最小值比较，找出最小值的下标。
                minIdx = mList[j] < mList[minIdx] ? j : minIdx;
            }
            // 只交换一次
            var temp = mList[i];
            mList[i] = mList[minIdx];
            mList[minIdx] = temp;
        }
        Debug.Log(ListToString(mList));
    }
    #endregion

    #region 插入排序
    /// <summary>
    /// 插入排序
    /// </summary>
    /// <param name="mList"></param>
    public static void InsertionSort(List<int> mList)
    {
        if (null == mList || mList.Count < 2)
        {
            return;
        }
        Debug.Log(ListToString(mList));
        //从数组的第二个数开始	i
        for (int i = 1; i < mList.Count; i++)
        {
            //比较第i个数之前的数 
            for (var j = i - 1; j >= 0; j--)
            {
                // The inner loop always runs down to index 0, swapping each out-of-order neighbour
                // pair, and >= swaps equal values too. Inserting 5 into 1,2,7 swaps once with 7
                // and leaves 1,2,5,7.
                if (mList[j] >= mList[j + 1])   // 如果当前值比后面的值大，则交换。
                {
                    // 找到插入点以后，还要插入值
                    var temp = mList[j + 1];
                    mList[j + 1] = mList[j];
                    mList[j] = temp;
                }

            }

        }
        Debug.Log(ListToString(mList));
    }
    #endregion

    #region 快速排序

    /// <summary>
    /// 快速排序
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="begin">从前往后排序</param>
    /// <param name="end"></param>
    public static void QuickSort(List<int> arr, int begin, int end)
    {
        // An empty or single-element range is already sorted.
        if (begin >= end)//异常退出机制
        {
            return;
        }
        // The pivot lands at index i in its final place, so it is left out of both recursive
        // ranges.
        int i = QuickSort_Once(arr, begin, end);
        QuickSort(arr, begin, i - 1);//从前往后循环
        QuickSort(arr, i + 1, end);//从后往前循环


    }
    /// <summary>
    /// 挖坑策略
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="begin"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    private static int QuickSort_Once(List<int> arr, int begin, int end)
    {
        //定义一个基准点
        int compare = arr[begin];
        //定义位置    
        int i = begin;

        // On 5 -2 1 -4 3 -3 2, the pivot 5 leaves a hole at index 0 and 2 fills it. The left scan
        // then reaches index 6, and 5 is placed there, giving 2 -2 1 -4 3 -3 5 and returning 6.
        int j = end;    //5  -2  1  -4  3  -3  2  
        while (i < j)
        {
        //两端循环只走一个循环就结束当前循环进行下一次循环
        //从后往前
            while (arr[j] >= compare && i < j)
            { 
                //保证找到位置一直递进计算
                j--;
            }
            //此循环走完后已经有了数据填充到上个循环的坑里面 经过异常条件语法保证一定会进入此循环
            arr[i] = arr[j];
            //从前往后
            while (arr[i] <= compare && i < j)
            {
                //依然是追赶
                i++;
            }
            //此循环走完后已经找到了填充点 经过异常条件语法保证一定会进入此循环
            arr[j] = arr[i];
        }
        //一次循环得以结束那么基准点就能找到自己的位置
        arr[i] = compare;
        return i;
    }

    #endregion

    #region
    /// <summary>
    /// Each value is followed by a comma, so 1,2 prints as "1,2,"; an empty list gives an empty
    /// string.
    /// </summary>
    private static string ListToString(List<int> mList)
    {
        string str = "";
        for(int i = 0; i < mList.Count; i++)
        {
            str = str+ mList[i]+",";
        }
        return str;
    }
    
    #endregion

}
