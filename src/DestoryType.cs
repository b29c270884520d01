/*
 * Kind of a tappable object (ClickDestory.type); no kind is told apart yet.
 */
public enum DestoryType
{
}
