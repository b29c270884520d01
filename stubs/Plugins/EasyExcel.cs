/*
 * Stands in for EasyExcel: the row and sheet base types of the generated config classes, and
 * EEDataManager, which reads each sheet from Resources/EasyExcelGenerated/<SheetClassName>.json
 * (an array of rows, keys the rows' property names).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace EasyExcel
{
    public abstract class EERowData
    {
        public virtual void OnAfterSerialized()
        {
        }
    }

    public abstract class EERowDataCollection
    {
        public abstract void AddData(EERowData data);
        public abstract int GetDataCount();
        public abstract EERowData GetData(int index);
        public abstract void OnAfterSerialized();
    }

    // Marks the field a row is looked up by.
    [AttributeUsage(AttributeTargets.Field)]
    public class EEKeyFieldAttribute : Attribute
    {
    }

    public class EEDataManager
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly Dictionary<Type, EERowDataCollection> sheets = new Dictionary<Type, EERowDataCollection>();

        public void Load()
        {
            foreach (Type type in typeof(EERowDataCollection).Assembly.GetTypes())
            {
                if (type.IsAbstract || !type.IsSubclassOf(typeof(EERowDataCollection)))
                    continue;
                Type rowType = type.GetField("elements", Fields).FieldType.GetGenericArguments()[0];
                var sheet = (EERowDataCollection)Activator.CreateInstance(type);
                string path = Application.dataPath + "/Resources/EasyExcelGenerated/" + type.Name + ".json";
                foreach (JObject item in JArray.Parse(File.ReadAllText(path)))
                {
                    var row = (EERowData)Activator.CreateInstance(rowType);
                    foreach (JProperty value in item.Properties())
                    {
                        FieldInfo field = rowType.GetField("_" + value.Name, Fields);
                        field.SetValue(row, value.Value.ToObject(field.FieldType));
                    }
                    sheet.AddData(row);
                }
                sheet.OnAfterSerialized();
                sheets[rowType] = sheet;
            }
        }

        public T Get<T>(object key) where T : EERowData
        {
            FieldInfo keyField = null;
            foreach (FieldInfo field in typeof(T).GetFields(Fields))
            {
                if (field.IsDefined(typeof(EEKeyFieldAttribute)))
                    keyField = field;
            }
            foreach (T row in GetList<T>())
            {
                if (keyField.GetValue(row).Equals(key))
                    return row;
            }
            return null;
        }

        public List<T> GetList<T>() where T : EERowData
        {
            EERowDataCollection sheet = sheets[typeof(T)];
            var list = new List<T>();
            for (int i = 0; i < sheet.GetDataCount(); i++)
                list.Add((T)sheet.GetData(i));
            return list;
        }
    }
}
