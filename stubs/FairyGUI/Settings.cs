// Stands in for FairyGUI: the stage's touch state, UI settings, fonts and audio clips.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class Stage
    {
        /// <summary>
        /// True while a UI object is being clicked (UIHost.Click).
        /// </summary>
        public static bool isTouchOnUI { get; internal set; }
    }

    public static class UIConfig
    {
        public static NAudioClip buttonSound;
        public static string defaultFont;
    }

    public class NAudioClip
    {
        public AudioClip nativeClip;

        public NAudioClip(AudioClip audioClip)
        {
            nativeClip = audioClip;
        }
    }

    public class BaseFont
    {
        public string name;
    }

    public static class FontManager
    {
        private static readonly Dictionary<string, BaseFont> fonts = new Dictionary<string, BaseFont>();

        public static void RegisterFont(BaseFont font, string alias)
        {
            fonts[alias] = font;
        }

        /// <summary>
        /// The font registered under that name, else a new one of that name.
        /// </summary>
        public static BaseFont GetFont(string name)
        {
            BaseFont font;
            if (!fonts.TryGetValue(name, out font))
            {
                font = new BaseFont { name = name };
                fonts[name] = font;
            }
            return font;
        }
    }
}
