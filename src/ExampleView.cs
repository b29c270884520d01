/*
 * A minimal window named "ExampleView" in MainPanel whose lifecycle hooks only call the base class
 * and whose TionNameArray holds the single name "t0".
 */
using FUIFramework;


public class ExampleView : UiBase
{
    public override string WinName
    {
        get { return "ExampleView"; }

    }
    public override string PanelName
    {
        get { return "MainPanel"; }
    }
    public override string[] TionNameArray
    {
        get
        {
            // A new array is built on every read of the property.
            return new string[]
            {
                "t0"
            };
        }
    } 
    protected override void OnInit()
    {
        base.OnInit();
    }
    protected override void OnShown()
    {
        base.OnShown();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
}
