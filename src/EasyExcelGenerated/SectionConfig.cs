/*
 * Defines a chapter row with a name, a first and last level and the stars needed to unlock it,
 * plus a sheet collection holding the rows in a list. Rows arrive through AddData in load order
 * and are read back by position with GetData, whose index must be below GetDataCount.
 * OnAfterSerialized forwards to every row's empty hook.
 */
using UnityEngine;
using System;

using EasyExcel;

namespace EasyExcelGenerated
{
	[Serializable]
	public class SectionConfig : EERowData
	{
/** id**/
		[EasyExcel.EEKeyField]
		[SerializeField]
		private int _id;
/** 章节名称**/
		[SerializeField]
		private string _name;
/** 开始关卡**/
		[SerializeField]
		private int _startLevel;
/** 结束关卡**/
		[SerializeField]
		private int _endLevel;
/** 解锁星星数量**/
		[SerializeField]
		private int _unlockStars;

		public int id { get { return _id;} }
		public string name { get { return _name;} }
		public int startLevel { get { return _startLevel;} }
		public int endLevel { get { return _endLevel;} }
		public int unlockStars { get { return _unlockStars;} }
		public override void OnAfterSerialized()
		{
		}
	}

	public class SparkManConfig_SectionConfig_Sheet : EERowDataCollection
	{
		[SerializeField]
		private System.Collections.Generic.List<SectionConfig> elements = new System.Collections.Generic.List<SectionConfig>();

		public override void AddData(EERowData data)
		{
			// A row of another type is stored as null because of the as cast.
			elements.Add(data as SectionConfig);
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
		    foreach (SectionConfig element in elements)
			    element.OnAfterSerialized();
		}
	}
}
