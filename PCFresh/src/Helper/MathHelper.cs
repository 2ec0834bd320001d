namespace PCFresh.Helper;

public static class MathHelper
{
    /// <summary>
    /// Clamps the value into defined range
    /// </summary>
    public static double Clamp(this double value, double min, double max)
    {
        if (value < min)
            return min;

        if (value > max)
            return max;

        return value;
    }
}
