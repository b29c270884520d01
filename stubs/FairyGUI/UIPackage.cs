// Stands in for FairyGUI: a UI package, read from an XML file under Resources/ (see src/Resources/FGUI/MainPanel.xml).
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI
{
    public delegate void CreateObjectCallback(GObject result);

    /// <summary>
    /// The file: &lt;package name="..."&gt; holding items. An item is a &lt;component name="..."&gt; of
    /// children, controllers (pages="n") and transitions (duration="seconds"), or a single object.
    /// Objects: button (title; controller and page: the page of its parent's controller a click
    /// selects), text (text), image, loader, graph, group, progress (max, 100 by default),
    /// list (item = the component its items are made from), com (src = its component); any of
    /// them visible="false" when hidden at first, group="name" when in that group of its parent
    /// (hidden while the group is), gear="controller" gearPage="n" when shown only on that page.
    /// </summary>
    public class UIPackage
    {
        private static readonly Dictionary<string, UIPackage> packages = new Dictionary<string, UIPackage>();

        private readonly Dictionary<string, XElement> items = new Dictionary<string, XElement>();
        private string assetPath;

        public string name { get; private set; }

        /// <summary>
        /// Reads Resources/assetPath.xml once; null when there is no such file.
        /// </summary>
        public static UIPackage AddPackage(string assetPath)
        {
            foreach (UIPackage loaded in packages.Values)
            {
                if (loaded.assetPath == assetPath)
                {
                    return loaded;
                }
            }
            string file = Application.dataPath + "/Resources/" + assetPath + ".xml";
            if (!File.Exists(file))
            {
                return null;
            }
            XElement root = XElement.Load(file);
            UIPackage pkg = new UIPackage { name = (string)root.Attribute("name"), assetPath = assetPath };
            foreach (XElement item in root.Elements())
            {
                pkg.items[(string)item.Attribute("name")] = item;
            }
            packages[pkg.name] = pkg;
            return pkg;
        }

        public static UIPackage GetByName(string name)
        {
            UIPackage pkg;
            packages.TryGetValue(name, out pkg);
            return pkg;
        }

        public static void RemovePackage(string name)
        {
            packages.Remove(name);
        }

        /// <summary>
        /// The package holds no art, so there is nothing more to load.
        /// </summary>
        public void LoadAllAssets()
        {
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage pkg = GetByName(pkgName);
            return pkg == null ? null : pkg.CreateObject(resName);
        }

        public static void CreateObjectAsync(string pkgName, string resName, CreateObjectCallback callback)
        {
            callback(CreateObject(pkgName, resName));
        }

        /// <summary>
        /// "ui://package/name" (art is named too, though the package holds none); null when the
        /// package is not loaded.
        /// </summary>
        public static string GetItemURL(string pkgName, string resName)
        {
            return GetByName(pkgName) == null ? null : "ui://" + pkgName + "/" + resName;
        }

        /// <summary>
        /// A fresh object tree of the item, named after it; null when there is no such item.
        /// </summary>
        internal GObject CreateObject(string resName)
        {
            XElement item;
            if (!items.TryGetValue(resName, out item))
            {
                return null;
            }
            return Build(item);
        }

        private GObject Build(XElement e)
        {
            GObject obj;
            switch (e.Name.LocalName)
            {
                case "button":
                    obj = new GButton
                    {
                        title = (string)e.Attribute("title") ?? string.Empty,
                        relatedController = (string)e.Attribute("controller"),
                        relatedPage = (int?)e.Attribute("page") ?? 0
                    };
                    break;
                case "text":
                    obj = new GTextField { text = (string)e.Attribute("text") ?? string.Empty };
                    break;
                case "image":
                    obj = new GImage();
                    break;
                case "loader":
                    obj = new GLoader();
                    break;
                case "graph":
                    obj = new GGraph();
                    break;
                case "group":
                    obj = new GGroup();
                    break;
                case "progress":
                    obj = new GProgressBar { max = (double?)e.Attribute("max") ?? 100 };
                    break;
                case "list":
                    obj = new GList(this, (string)e.Attribute("item"));
                    break;
                case "com":
                    obj = Build(items[(string)e.Attribute("src")]);
                    break;
                case "component":
                    obj = BuildComponent(e);
                    break;
                default:
                    throw new InvalidDataException("FairyGUI: unknown object kind " + e.Name.LocalName);
            }
            obj.name = (string)e.Attribute("name");
            obj.visible = (bool?)e.Attribute("visible") ?? true;
            obj.group = (string)e.Attribute("group");
            obj.gearController = (string)e.Attribute("gear");
            obj.gearPage = (int?)e.Attribute("gearPage") ?? 0;
            return obj;
        }

        private GComponent BuildComponent(XElement e)
        {
            GComponent com = new GComponent { resName = (string)e.Attribute("name") };
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName == "controller")
                {
                    com.Controllers.Add(new Controller((string)child.Attribute("name"), (int)child.Attribute("pages")));
                }
                else if (child.Name.LocalName == "transition")
                {
                    com.transitions.Add(new Transition((string)child.Attribute("name"), (float)child.Attribute("duration")));
                }
                else
                {
                    com.AddChild(Build(child));
                }
            }
            return com;
        }
    }
}
