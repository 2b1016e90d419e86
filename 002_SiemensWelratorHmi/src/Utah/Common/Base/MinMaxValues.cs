/*
 * Small holders for numeric bounds. Limits pairs an integer minimum and maximum, LimitsDecimal
 * adds a decimal increment, and DecimalPoint wraps one integer read through Dec. No constructor
 * checks that the minimum is not above the maximum.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// struct for combining Min and Max value
    /// </summary>
    public struct Limits
    {
        private int maximum;
        private int minimum;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="minimum">the min</param>
        /// <param name="maximum">thze max</param>
        public Limits(int minimum, int maximum)
        {
            this.maximum = maximum;
            this.minimum = minimum;
        }

        public int Maximum
        {
            get { return maximum; }
        }

        public int Minimum
        {
            get { return minimum; }
        }

        /// <summary>
        /// Empty has both bounds at -1, while default(Limits) has both at 0, so the two values
        /// differ and callers must compare against Empty itself.
        /// </summary>
        public static readonly Limits Empty = new Limits(-1, -1);
    }

    public struct LimitsDecimal
    {
        private decimal maximum;
        private decimal minimum;
        private decimal increment;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="minimum">the min</param>
        /// <param name="maximum">the max</param>
        /// <param name="increment">the increment</param>
        public LimitsDecimal(decimal minimum, decimal maximum, decimal increment)
        {
            this.maximum = maximum;
            this.minimum = minimum;
            this.increment = increment;
        }

        public decimal Maximum
        {
            get { return maximum; }
        }

        public decimal Minimum
        {
            get { return minimum; }
        }

        public decimal Increment
        {
            get { return increment; }
        }

        /// <summary>
        /// This Empty also uses -1 for both bounds but sets the increment to 1;
        /// default(LimitsDecimal) has all three values at 0.
        /// </summary>
        public static readonly LimitsDecimal Empty = new LimitsDecimal(-1, -1, 1);
    }

    /// <summary>
    /// Unlike the two structs above, this is a class, so a variable of it can be null and instances
    /// are shared by reference.
    /// </summary>
    public class DecimalPoint
    {
        private int dec;

        public DecimalPoint(int Dec)
        {
            this.dec = Dec;
        }

        public int Dec
        {
            get { return dec; }
        }
    }
}
