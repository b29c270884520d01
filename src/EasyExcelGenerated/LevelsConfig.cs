/*
 * Defines a per-level timing row keyed by level number, plus a sheet collection that stores rows
 * in a list in the order AddData receives them. Readers go through GetDataCount and GetData with
 * indexes from 0 to count minus 1, and GetData throws outside that range. OnAfterSerialized
 * forwards to every row.
 */
using UnityEngine;
using System;

using EasyExcel;

namespace EasyExcelGenerated
{
	[Serializable]
	public class LevelsConfig : EERowData
	{
/** 关卡**/
		[EasyExcel.EEKeyField]
		[SerializeField]
		private int _level;
/** 时间**/
		[SerializeField]
		private int _time;
/** 一星时间**/
		[SerializeField]
		private int _starTime;
/** 二星时间**/
		[SerializeField]
		private int _starTime2;

		public int level { get { return _level;} }
		public int time { get { return _time;} }
		public int starTime { get { return _starTime;} }
		public int starTime2 { get { return _starTime2;} }
		public override void OnAfterSerialized()
		{
		}
	}

	public class SparkManConfig_LevelsConfig_Sheet : EERowDataCollection
	{
		[SerializeField]
		private System.Collections.Generic.List<LevelsConfig> elements = new System.Collections.Generic.List<LevelsConfig>();

		public override void AddData(EERowData data)
		{
			// A row of another type is stored as null because of the as cast.
			elements.Add(data as LevelsConfig);
		}

		public override int GetDataCount()
		{
			return elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return elements[index];
		}

		public override void OnAfterSerialized()
		{
		    foreach (LevelsConfig element in elements)
			    element.OnAfterSerialized();
		}
	}
}
