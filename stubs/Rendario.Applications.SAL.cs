// Stand-in for the maker's Rendario.Applications.SAL library, which is not to be had here: a
// stage position, in metres and radians, whose coordinates are each optional.
using System.Runtime.Serialization;

namespace Rendario.Applications.SAL
{
    [DataContract]
    public class Position
    {
        [DataMember] private double? x;
        [DataMember] private double? y;
        [DataMember] private double? z;
        [DataMember] private double? r;
        [DataMember] private double? at;

        public double X
        {
            get { return x.Value; }
            set { x = value; }
        }

        public double Y
        {
            get { return y.Value; }
            set { y = value; }
        }

        public double Z
        {
            get { return z.Value; }
            set { z = value; }
        }

        public double R
        {
            get { return r.Value; }
            set { r = value; }
        }

        public double AT
        {
            get { return at.Value; }
            set { at = value; }
        }

        public bool HasX
        {
            get { return x.HasValue; }
        }

        public bool HasY
        {
            get { return y.HasValue; }
        }

        public bool HasZ
        {
            get { return z.HasValue; }
        }

        public bool HasR
        {
            get { return r.HasValue; }
        }

        public bool HasAT
        {
            get { return at.HasValue; }
        }
    }
}
