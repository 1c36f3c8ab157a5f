// Stand-in for the maker's Rendario.Types library, which is not to be had here: the unit values
// that a tiling recipe holds, each carrying only its value.
using System.Runtime.Serialization;

namespace Rendario.Types
{
    public enum AngleUnit
    {
        Radians
    }

    public enum LengthUnit
    {
        Metre
    }

    /// <summary>
    /// One number; the types below that carry nothing else derive from it.
    /// </summary>
    [DataContract]
    public abstract class Quantity
    {
        protected Quantity(double value)
        {
            Value = value;
        }

        [DataMember]
        public double Value { get; private set; }
    }

    [DataContract]
    public class Angle : Quantity
    {
        public Angle(double value, AngleUnit unit) : base(value)
        {
            Unit = unit;
        }

        [DataMember]
        public AngleUnit Unit { get; private set; }
    }

    [DataContract]
    public class Length : Quantity
    {
        public static readonly Length Empty = new Length(0, LengthUnit.Metre);

        public Length(double value, LengthUnit unit) : base(value)
        {
            Unit = unit;
        }

        [DataMember]
        public LengthUnit Unit { get; private set; }

        /// <summary>
        /// The metre, the unit in which a stage Position holds X, Y and Z.
        /// </summary>
        public LengthUnit DefaultUnit
        {
            get { return LengthUnit.Metre; }
        }
    }

    [DataContract]
    public class PointLength
    {
        public static readonly PointLength Empty = new PointLength(0, 0, LengthUnit.Metre);

        public PointLength(double x, double y, LengthUnit unit)
        {
            X = new Length(x, unit);
            Y = new Length(y, unit);
        }

        [DataMember]
        public Length X { get; private set; }

        [DataMember]
        public Length Y { get; private set; }
    }

    [DataContract]
    public class Percentage : Quantity
    {
        public Percentage(double value) : base(value)
        {
        }
    }

    /// <summary>
    /// A dwell time in seconds.
    /// </summary>
    [DataContract]
    public class Dwell : Quantity
    {
        public Dwell(double seconds) : base(seconds)
        {
        }
    }

    [DataContract]
    public class Ampere : Quantity
    {
        public Ampere(double value) : base(value)
        {
        }
    }

    [DataContract]
    public class Volt : Quantity
    {
        public Volt(double value) : base(value)
        {
        }
    }

    [DataContract]
    public class PointD
    {
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        [DataMember]
        public double X { get; private set; }

        [DataMember]
        public double Y { get; private set; }
    }

    /// <summary>
    /// A point of two voltages, as a beam's stigmation is given.
    /// </summary>
    [DataContract]
    public class PointVolt : PointD
    {
        public PointVolt(double x, double y) : base(x, y)
        {
        }
    }

    /// <summary>
    /// Width and height in pixels.
    /// </summary>
    [DataContract]
    public class ScanResolution
    {
        public ScanResolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        [DataMember]
        public int Width { get; private set; }

        [DataMember]
        public int Height { get; private set; }
    }
}
