using System;

public static class MathUtil
{
    /// <summary>
    /// The multiple of step nearest to value (halves away from zero), e.g. roundOff(1249, 500) =
    /// 1000, roundOff(1250, 500) = 1500.
    /// </summary>
    public static int roundOff(int value, int step)
    {
        return (int)Math.Round((double)value / step, MidpointRounding.AwayFromZero) * step;
    }
}
