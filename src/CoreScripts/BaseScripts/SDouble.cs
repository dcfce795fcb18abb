namespace CoreScripts.BaseScripts
{
    /// <summary>
    /// Holds a double; converts to and from double implicitly.
    /// </summary>
    public class SDouble
    {
        private readonly double value;

        private SDouble(double value)
        {
            this.value = value;
        }

        public static implicit operator SDouble(double value) => new SDouble(value);

        public static implicit operator double(SDouble sDouble) => sDouble.value;
    }
}
