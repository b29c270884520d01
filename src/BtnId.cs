/*
 * Ids of the buttons whose first click is counted (MyGameInfo.IsClick).
 */
public enum BtnId
{
    time = 27,
}
