// Stand-in for the maker's Rendario.Common.Metadata library, which is not to be had here: the
// beam types and the detector that a tiling recipe names.
using System.Runtime.Serialization;

namespace Rendario.Common.Metadata
{
    public enum BeamType
    {
        Electron,
        Ion,
        Infrared
    }

    [DataContract]
    public class Detector
    {
        public Detector(string name)
        {
            Name = name;
        }

        [DataMember]
        public string Name { get; private set; }
    }
}
