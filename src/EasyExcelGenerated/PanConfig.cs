/*
 * Defines a wheel prize row: a type code, an amount, a draw probability and an optional list of
 * skins unlocked by level, plus a sheet collection that stores the rows in a list. The loader adds
 * rows through AddData; readers fetch them by position through GetData after checking
 * GetDataCount. OnAfterSerialized forwards to each row, which does nothing.
 */
using UnityEngine;
using System;

using EasyExcel;

namespace EasyExcelGenerated
{
	[Serializable]
	public class PanConfig : EERowData
	{
/** id**/
		[EasyExcel.EEKeyField]
		[SerializeField]
		private int _id;
/** 类型 1.金币 2.食物 3.加速 4.延缓 5.皮肤**/
		[SerializeField]
		private int _type;
/** 数量**/
		[SerializeField]
		private int _num;
/** 概率 精度为4 默认为1**/
		[SerializeField]
		private float _probability;
/** 按等级解 不需要请为空 格式：2|3|4**/
		[SerializeField]
		private int[] _skinList;

		public int id { get { return _id;} }
		public int type { get { return _type;} }
		public int num { get { return _num;} }
		public float probability { get { return _probability;} }
		public int[] skinList { get { return _skinList;} }
		public override void OnAfterSerialized()
		{
		}
	}

	public class SparkManConfig_PanConfig_Sheet : EERowDataCollection
	{
		[SerializeField]
		private System.Collections.Generic.List<PanConfig> elements = new System.Collections.Generic.List<PanConfig>();

		public override void AddData(EERowData data)
		{
			// A row of another type is stored as null because of the as cast.
			elements.Add(data as PanConfig);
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
		    foreach (PanConfig element in elements)
			    element.OnAfterSerialized();
		}
	}
}
