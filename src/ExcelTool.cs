/*
 * Writes text files under the project's data folder. The save methods build a .txt path from a key
 * and leave exactly the given text in that file. GetFilePath makes sure a file exists and returns
 * its path, and EditorFile appends to a path. No method creates folders, so the target directory
 * must already exist or the file calls throw.
 */
using UnityEngine;
using System.IO;

public class ExcelTool
{
    private static string CREAT_PATH = "/Resources/FileData";
    /// <summary>
    /// 存储文件信息
    /// </summary>
    public static void SaveAsLocalFile(string key,string text)
    {
        // In the editor, Application.dataPath is the Assets folder, so key "a" resolves to
        // Assets/Resources/FileData\a.txt.
        string url = string.Format("{0}\\{1}.txt", Application.dataPath + CREAT_PATH, key);//存储路径

        if (!File.Exists(url))
        {
            StreamWriter sw1 = File.CreateText(url);
            sw1.Write(text);
            sw1.Close();
        }
        else
        {
            // Clearing and then appending leaves only the new text, the same result as the create
            // branch above.
            File.WriteAllText(url, string.Empty);
            File.AppendAllText(url, text);
        }
    }
    public static void SaveAsLocalFile(string key,string text,string fileName)
    {
        // fileName becomes a subfolder: key "a" with fileName "b" gives .../FileData/b\a.txt.
        string url = string.Format("{0}\\{1}.txt", Application.dataPath + "/Resources/FileData/" + fileName, key);//存储路径

        if (!File.Exists(url))
        {
            StreamWriter sw1 = File.CreateText(url);
            sw1.Write(text);
            sw1.Close();
        }
        else
        {
            File.WriteAllText(url, string.Empty);
            File.AppendAllText(url, text);
        }
    }
    /// <summary>
    /// 根据路径获取信息
    /// </summary>
    public static string GetFilePath(string path,string fileName)
    {
        string url = string.Format("{0}\\{1}.txt", Application.dataPath + path, fileName);//存储路径

        if (!File.Exists(url))
        {
            File.CreateText(url).Close();
            File.WriteAllText(url, string.Empty);
        }
        return url;
    }

    public static void EditorFile(string path,string text,bool isCleanFile=false)
    {
        if (isCleanFile)
        {
            File.WriteAllText(path, string.Empty);
        }
        File.AppendAllText(path, text);
    }
}
