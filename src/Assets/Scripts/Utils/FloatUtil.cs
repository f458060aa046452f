/*
 * Rounds floats to five decimal places to remove tiny binary rounding noise. Each arithmetic
 * helper rounds both operands and the result, and a separate check flags infinity or NaN.
 */
using System;

namespace Assets.Scripts.Utils
{
    public static class FloatUtil
    {
        private const float SafeFloatMultiplier = 100f;
        private const int FloatingPointRoundingDigits = 5;

        public static float GetSafeFloat(float value)
        {
            // Math.Round works in double here and rounds exact midpoints to even; for example,
            // 2.9999998f comes back as 3.
            return (float) Math.Round(value, FloatingPointRoundingDigits);
        }

        public static float SafeFloatSubtraction(float a, float b)
        {
            return GetSafeFloat(GetSafeFloat(a) - GetSafeFloat(b));
        }

        public static float SafeFloatAddition(float a, float b)
        {
            return GetSafeFloat(GetSafeFloat(a) + GetSafeFloat(b));
        }

        public static float SafeFloatDivision(float a, float b)
        {
            // A divisor that rounds to zero gives infinity or NaN instead of throwing, which
            // IsInfinityOrNaN can then detect.
            return GetSafeFloat(GetSafeFloat(a) / GetSafeFloat(b));
        }

        public static float SafeFloatMultiplication(float a, float b)
        {
            return GetSafeFloat(GetSafeFloat(a) * GetSafeFloat(b));
        }

        /// <summary>
        /// Tests a float value for infinity or NotANumber
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static bool IsInfinityOrNaN(this float num)
        {
            return float.IsInfinity(num) || float.IsNaN(num);
        }
    }
}
