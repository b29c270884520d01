/// <summary>
/// 数学工具
/// </summary>
public static class M_Math
{

    //直线的两点，提供X,求Y
    public static float GetY(float x1, float y1, float x2, float y2, float x3)
    {
        // Slope through the two points; x1 must differ from x2, or the float division gives
        // infinity or NaN.
        float a = (y1 - y2) / (x1 - x2);
        float b = y1 - a * x1;
        // E.g. points (0,1) and (2,5): a = 2, b = 1, so x3 = 3 gives 7.
        return a * x3 + b;
    }
    //直线的两点，提供Y,求X
    public static float GetX(float x1, float y1, float x2, float y2, float y3)
    {
        // Same line as GetY solved for x; a horizontal line (a = 0) has no single x. E.g. (0,1),
        // (2,5) and y3 = 7 give 3.
        float a = (y1 - y2) / (x1 - x2);
        float b = y1 - a * x1;
        //使用一元一次方程求X的值
        return (y3 - b) / a;
    } 
}
