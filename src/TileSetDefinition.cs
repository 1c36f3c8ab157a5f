/*
 * Holds the serializable settings for one tile set acquisition: grid size and overlap, beam and
 * scan parameters, stage origin and correction, focus and stigmation options, working-distance
 * interpolation references and GDI project data. It is a DataContract with IsReference, so an
 * instance shared within one serialized graph is written once and then referenced. Read-only
 * properties derive unit-bearing values from the raw TileOrigin components and combine the focus
 * flags; they carry no DataMember, so they are recomputed rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Rendario.Applications.SAL;
using Rendario.Common.Metadata;
using Rendario.Types;

namespace RENDARIO.Applications.Tiling.Interfaces
{
    [DataContract(IsReference = true)]
    public class TileSetDefinition
    {
        /// <summary>
        /// Stores the engine as its assembly-qualified name, a plain string the serializer can
        /// write; a null engineType throws NullReferenceException. Interlacing and line integration
        /// start at 1, and IsPreview starts false.
        /// </summary>
        public TileSetDefinition(Type engineType)
        {
            ScanInterlacing = 1;
            LineIntegration = 1;
            IsPreview = false;
            EngineType = engineType.AssemblyQualifiedName;
        }

        /// <summary>
        /// DataContractSerializer runs neither constructors nor field initializers, so after
        /// deserialization this holds the stored value, or Guid.Empty if the data lacks it. A
        /// freshly constructed instance gets a new Guid.
        /// </summary>
        [DataMember] private readonly Guid guid = Guid.NewGuid();

        public Guid Guid
        {
            get { return guid; }
        }

        /// <summary>
        /// Members with an Order are written after all unordered ones, in ascending order:
        /// InitialAutoFocus (2), colorDepth (3), EngineType (4), then LayerGuid (5).
        /// </summary>
        [DataMember(Order = 5)]
        public Guid LayerGuid { get; set; }

        [DataMember(Order = 4)]
        public string EngineType { get; set; }

        [DataMember]
        public bool IsPreview { get; set; }

        [DataMember]
        public bool AcquireAllTiles { get; set; }

        [DataMember]
        public bool AutoContrastBrightness { get; set; }

        [DataMember]
        public bool AutoFocus { get; set; }

        [DataMember(Order = 2)]
        public bool InitialAutoFocus { get; set; }

        #region Beam type 

        [DataMember]
        public BeamType BeamType { get; set; }
        
        /// <summary>
        /// These three flags each compare BeamType with one value, so at most one of them is true.
        /// </summary>
        public bool IsElectronBeam
        {
            get
            {
                return BeamType == BeamType.Electron;
            }
        }

        public bool IsIonBeam
        {
            get
            {
                return BeamType == BeamType.Ion;
            }
        }

        public bool IsInfraredBeam
        {
            get
            {
                return BeamType == BeamType.Infrared;
            }
        }
 
        #endregion

        [DataMember]
        public uint Columns { get; set; }

        [DataMember]
        public uint Rows { get; set; }


        [DataMember]
        public Percentage OverlapVertical { get; set; }

        [DataMember]
        public Percentage OverlapHorizontal { get; set; }

        [DataMember]
        public string ImageFilenameFormat { get; set; }

        #region Beam 
        [DataMember]
        public Length HorizontalFieldWidth { get; set; }

        [DataMember]
        public Dwell DwellTime { get; set; }

        [DataMember]
        public int NumberOfFrames { get; set; }

        [DataMember]
        public uint LineIntegration { get; set; }

        [DataMember]
        public uint ScanInterlacing { get; set; }

        [DataMember]
        public ScanResolution BeamResolution { get; set; }
        #endregion

        #region Stage
        [DataMember]
        public Position TileOrigin { get; set; }

        /// <summary>
        /// Returns null unless TileOrigin exists and has both X and Y. The raw numbers are taken as
        /// they are, in the default unit read from PointLength.Empty's X component.
        /// </summary>
        public PointLength TileOriginXYLength
        {
            get
            {
                if(TileOrigin!=null)
                    if (TileOrigin.HasX && TileOrigin.HasY)
                    {
                        return new PointLength(TileOrigin.X, TileOrigin.Y, PointLength.Empty.X.DefaultUnit);
                    }

                return null;
            }
        }

        /// <summary>
        /// Returns null unless TileOrigin has Z; the raw value is wrapped in Length's default unit.
        /// </summary>
        public Length TileOriginZLength
        {
            get
            {
                if(TileOrigin!=null)
                    if(TileOrigin.HasZ)
                    {
                        return new Length(TileOrigin.Z, Length.Empty.DefaultUnit);
                    }
                return null;
            }
        }

        /// <summary>
        /// Returns null unless TileOrigin has R; the raw value is read as radians.
        /// </summary>
        public Angle TileOriginRAngle
        {
            get
            {
                if(TileOrigin!=null)
                    if(TileOrigin.HasR)
                    {
                        return new Angle(TileOrigin.R, AngleUnit.Radians);
                    }
                return null;
            }
        }

        /// <summary>
        /// Same pattern for the AT component: null when absent, otherwise read as radians.
        /// </summary>
        public Angle TileOriginTAngle
        {
            get
            {
                if(TileOrigin!=null)
                    if(TileOrigin.HasAT)
                    {
                        return new Angle(TileOrigin.AT, AngleUnit.Radians);
                    }
                return null;
            }
        }
        [DataMember]
        public Angle ScanRotation { get; set; }

        [DataMember]
        public Length WorkingDistance { get; set; }

        [DataMember]
        public bool WorkingDistanceUseDegauss { get; set; }
        [DataMember]
        public TimeSpan StageSettleDelay { get; set; }

        [DataMember]
        public List<Point> TileMap { get; set; }

        [DataMember]
        public bool StageCorrectionEnabled { get; set; }

        [DataMember]
        public PointD StageCorrectionX { get; set; }

        [DataMember]
        public PointD StageCorrectionY { get; set; }
        #endregion

        #region Autofocus
        [DataMember]
        public bool InterpolateWorkingDistance { get; set; }

        [DataMember]
        public Position InterpolationReferencePositon1 { get; set; }

        [DataMember]
        public Position InterpolationReferencePositon2 { get; set; }

        [DataMember]
        public Position InterpolationReferencePositon3 { get; set; }

        [DataMember]
        public Length InterpolationReferenceWD1 { get; set; }

        [DataMember]
        public Length InterpolationReferenceWD2 { get; set; }

        [DataMember]
        public Length InterpolationReferenceWD3 { get; set; }
        #endregion

        #region Beam 
        [DataMember]
        public Ampere BeamCurrent { get; set; }

        [DataMember]
        public Volt BeamHighVoltage { get; set; }

        [DataMember]
        public PointVolt BeamStigmation { get; set; }

        /// <summary>
        /// Nullable, so null is a third value distinct from true and false.
        /// </summary>
        [DataMember]
        public bool? BeamTiltCorrectionOn { get; set; }

        [DataMember]
        public Angle BeamTiltCorrectionAngle { get; set; }

        [DataMember]
        public Angle BeamPreTiltCorrectionAngle { get; set; }

        [DataMember]
        public string LensMode { get; set; }

        [DataMember]
        public IList<Tuple<int, Detector>> Quads { get; set; }
        #endregion

        #region Datasets
        /// <summary>
        /// Nullable because the initializer does not run on deserialization. Data lacking this
        /// member leaves it null, and the ColorDepth getter then falls back to 8.
        /// </summary>
        [DataMember(Order = 3)]
        private int? colorDepth = 8;
        public int ColorDepth
        {
            // Example: a recipe serialized without colorDepth deserializes with null here, and
            // this getter returns 8. The int setter can never store null.
            get { return colorDepth ?? 8; }
            set
            {
                colorDepth = value;
            }
        }
        #endregion
        [DataMember]
        public bool IsGdiAcquisition { get; set; }

        [DataMember]
        public string GdiAssemblyPath { get; set; }

        [DataMember]
        public Guid GdiProjectGuid { get; set; }

        [DataMember]
        public string GdiProjectName { get; set; }

        /// <summary>
        /// Values are typed object, so the DataContractSerializer must know each stored value's
        /// actual type to write or read it.
        /// </summary>
        [DataMember]
        public Dictionary<string, object> GdiCustomParameters { get; set; }

        [DataMember]
        public bool AutoStigmation { get; set; }

        [DataMember]
        public bool InitialAutoStigmation { get; set; }

        [DataMember]
        public bool UseExplicitStigmationValue { get; set; }

        #region Calculated
        /// <summary>
        /// True only when both conditions hold. For example, InitialAutoFocus true with
        /// WorkingDistance null yields false.
        /// </summary>
        public bool UseInitialWorkingDistance
        {
            get
            {
                return WorkingDistance != null && InitialAutoFocus;
            }
        }

        /// <summary>
        /// Depends only on InitialAutoFocus and ignores WorkingDistance. It can never be true
        /// together with UseInitialWorkingDistance, but both are false when InitialAutoFocus is
        /// true and WorkingDistance is null.
        /// </summary>
        public bool UseWorkingDistancePerTile
        {
            get
            {
                return !this.InitialAutoFocus;
            }
        }
        #endregion

        [DataMember]
        public Angle ScanRotationOffsets { get; set; }
    }
}
