/*
 * Loads FairyGUI packages and builds full-screen components from them. CreatePanel wraps creation
 * in a closure handed to AddPackage, so the component is made only if the package loads. It is
 * then named after the package, sized to GRoot, tied to GRoot's size and passed to the caller.
 * CreateObj does the same synchronously and also adds the component to GRoot, returning null on
 * empty names or a failed create.
 */
using UnityEngine;
using Util;
using FairyGUI;
using DG.Tweening;

/// <summary>
/// 面板管理
/// </summary>
public class MyPanelManager : Singleton<MyPanelManager>
{
    /// <summary>
    /// 加载包
    /// </summary>
    /// <param name="packName">包名</param>
    /// <param name="action"></param>
    public void AddPackage(string packName, System.Action action)
    {
        if (string.IsNullOrEmpty(packName))
        {
            return;
        }
        UIPackage pack = UIPackage.AddPackage(packName);
        if (pack != null)
        {
            // All of the package's assets are loaded before action runs.
            pack.LoadAllAssets();
            if (action != null)
            {
                action.Invoke();
            }
        }
        else
        {
            // pack is null here, so the name is logged.
            Debug.Log(packName + "加载失败！");
        }
    }
    /// <summary>
    /// 创建面板
    /// </summary>
    /// <param name="packName">包名</param>
    /// <param name="comName">组件名</param>
    /// <param name="call">回调</param>
    /// <param name="bAsync">是否异步加载</param>
    public void CreatePanel(string packName, string comName, System.Action<GComponent> call, bool bAsync = true)
    {
        if (string.IsNullOrEmpty(packName) || string.IsNullOrEmpty(comName))
        {
            return;
        }
        // The closure runs only from AddPackage after the package loads; on failure, call is never
        // invoked.
        System.Action action = delegate ()
        {
            if (bAsync)
            {
                // With bAsync the component arrives in a later callback, so call may run after
                // CreatePanel returns.
                UIPackage.CreateObjectAsync(packName, comName, (obj) =>
                {
                    OnCreatePanel(packName, call, obj.asCom);
                });
            }
            else
            {
                GObject obj = UIPackage.CreateObject(packName, comName);
                OnCreatePanel(packName, call, obj.asCom);
            }
        };
        AddPackage(packName, action);
    }

    //创建界面成功
    private void OnCreatePanel(string packName, System.Action<GComponent> call, GComponent mainView)
    {
        mainView.name = packName;
        mainView.gameObjectName = packName;
        mainView.fairyBatching = true;
        mainView.SetSize(GRoot.inst.width, GRoot.inst.height);

        //上下左右都自适应
        mainView.AddRelation(GRoot.inst, RelationType.Size);
        // The component is sized and related to GRoot here but not added to it, unlike CreateObj.
        if (call != null)
        {
            call(mainView);
        }
    }
    public GComponent CreateObj(string packName, string comName)
    {
        if (string.IsNullOrEmpty(packName) || string.IsNullOrEmpty(comName))
        {
            return null;
        }
        GComponent com = null;//渲染和逻辑节点
        if (!string.IsNullOrEmpty(comName))
        {
            GObject go = UIPackage.CreateObject(packName, comName);
            if (go != null)
            {
                com = go.asCom;
                com.fairyBatching = true;
                com.SetSize(GRoot.inst.width, GRoot.inst.height);
                com.AddRelation(GRoot.inst, RelationType.Size);
                GRoot.inst.AddChild(com);
            }
        }

        return com;
    }

    /// <summary>
    /// 释放
    /// </summary>
    /// <param name="packageIdOrName"></param>
    public void RemovePackage(string packageIdOrName)
    {
        // The argument is looked up by name, so removal happens only when it matches a loaded
        // package's name.
        if (UIPackage.GetByName(packageIdOrName) != null)
        {
            UIPackage.RemovePackage(packageIdOrName);
        }
    }
}
