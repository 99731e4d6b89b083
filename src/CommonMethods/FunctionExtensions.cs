using System;

namespace NumerologyExplorer.CommonMethods
{
    public static class FunctionExtensions
    {
        /// <summary>
        /// Adds up the digits of a number until it has no more than the given count of digits
        /// </summary>
        public static int ReductionDown(int value, int digits)
        {
            value = Math.Abs(value);
            int limit = (int)Math.Pow(10, Math.Max(digits, 1));
            while (value >= limit)
            {
                int sum = 0;
                while (value > 0)
                {
                    sum += value % 10;
                    value /= 10;
                }
                value = sum;
            }
            return value;
        }
    }
}
