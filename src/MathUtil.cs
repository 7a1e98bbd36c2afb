using System;

public static class MathUtil
{
    /// <summary>
    /// The multiple of step nearest to value (halves away from zero), e.g. roundOff(1249, 500) =
    /// 1000, roundOff(1250, 500) = 1500. A step of 0 or less leaves the value as it is.
    /// </summary>
    public static int roundOff(int value, int step)
    {
        if (step <= 0)
        {
            return value;
        }
        return (int)Math.Round((double)value / step, MidpointRounding.AwayFromZero) * step;
    }
}
