/*
 * Defines a spreadsheet row with an integer id and three float columns, plus a sheet collection
 * that keeps the rows in a list. The EasyExcel loader fills the sheet through AddData, and readers
 * use GetDataCount and GetData with indexes 0 to count minus 1. OnAfterSerialized passes through
 * to each row, whose hook is empty.
 */
using UnityEngine;
using System;

using EasyExcel;

namespace EasyExcelGenerated
{
	[Serializable]
	public class HongBaoConfig : EERowData
	{
		[EasyExcel.EEKeyField]
		[SerializeField]
		private int _id;
		[SerializeField]
		private float _haveGold;
		[SerializeField]
		private float _max;
		[SerializeField]
		private float _min;

		public int id { get { return _id;} }
		public float haveGold { get { return _haveGold;} }
		public float max { get { return _max;} }
		public float min { get { return _min;} }
		public override void OnAfterSerialized()
		{
		}
	}

	public class SparkManConfig_HongBaoConfig_Sheet : EERowDataCollection
	{
		[SerializeField]
		private System.Collections.Generic.List<HongBaoConfig> elements = new System.Collections.Generic.List<HongBaoConfig>();

		public override void AddData(EERowData data)
		{
			// The as cast stores null for a row of any other type.
			elements.Add(data as HongBaoConfig);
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
		    foreach (HongBaoConfig element in elements)
			    element.OnAfterSerialized();
		}
	}
}
