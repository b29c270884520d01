/*
 * Defines a check-in reward row whose type and amount columns each hold an int array, plus a sheet
 * collection that keeps the rows in a list. The code does not check that the two arrays have the
 * same length. Rows are added through AddData and read by position through GetData and
 * GetDataCount.
 */
using UnityEngine;
using System;

using EasyExcel;

namespace EasyExcelGenerated
{
	[Serializable]
	public class SignInConfig : EERowData
	{
/** id**/
		[EasyExcel.EEKeyField]
		[SerializeField]
		private int _id;
/** 类型 1.金币 2.食物 3.加速 4.延缓 5.皮肤**/
		[SerializeField]
		private int[] _type;
/** 数量**/
		[SerializeField]
		private int[] _num;

		public int id { get { return _id;} }
		public int[] type { get { return _type;} }
		public int[] num { get { return _num;} }
		public override void OnAfterSerialized()
		{
		}
	}

	public class SparkManConfig_SignInConfig_Sheet : EERowDataCollection
	{
		[SerializeField]
		private System.Collections.Generic.List<SignInConfig> elements = new System.Collections.Generic.List<SignInConfig>();

		public override void AddData(EERowData data)
		{
			// A row of another type is stored as null because of the as cast.
			elements.Add(data as SignInConfig);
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
		    foreach (SignInConfig element in elements)
			    element.OnAfterSerialized();
		}
	}
}
