/*
 * A UI panel: the package it loads (AssetsGroup, resource paths), the window it opens first, and
 * whether its package is removed when another panel takes its place.
 */
namespace FUIFramework
{
    public abstract class PanelBase
    {
        public abstract string FirstWinName { get; }
        public abstract bool IsUnLoad { get; }
        public abstract string PackageName { get; }
        public abstract string[] AssetsGroup { get; }
    }
}
