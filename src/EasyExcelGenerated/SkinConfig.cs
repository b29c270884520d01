/*
 * Defines a skin row: how the skin is obtained and what it costs (coins, or the level for level
 * skins), plus a sheet collection that stores the rows in a list. Rows arrive through AddData and
 * are read back by position through GetData and GetDataCount. OnAfterSerialized forwards to each
 * row, which does nothing.
 */
using UnityEngine;
using System;

using EasyExcel;

namespace EasyExcelGenerated
{
	[Serializable]
	public class SkinConfig : EERowData
	{
/** id**/
		[EasyExcel.EEKeyField]
		[SerializeField]
		private int _id;
/** 获得方式 0.金币 1.视频 2.转盘 3.签到 4.等级**/
		[SerializeField]
		private int _getType;
/** 价格 等级解锁时为等级**/
		[SerializeField]
		private int _pay;

		public int id { get { return _id;} }
		public int getType { get { return _getType;} }
		public int pay { get { return _pay;} }
		public override void OnAfterSerialized()
		{
		}
	}

	public class SparkManConfig_SkinConfig_Sheet : EERowDataCollection
	{
		[SerializeField]
		private System.Collections.Generic.List<SkinConfig> elements = new System.Collections.Generic.List<SkinConfig>();

		public override void AddData(EERowData data)
		{
			// A row of another type is stored as null because of the as cast.
			elements.Add(data as SkinConfig);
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
		    foreach (SkinConfig element in elements)
			    element.OnAfterSerialized();
		}
	}
}
