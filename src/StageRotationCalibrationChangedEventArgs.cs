/*
 * Carries, for one beam type, whether a stage rotation calibration is set and its angle. The
 * private setters leave these values fixed once the constructor has run.
 */
using System;
using Rendario.Common.Metadata;
using Rendario.Types;

namespace RENDARIO.Applications.Tiling.Interfaces
{
    public class StageRotationCalibrationChangedEventArgs : EventArgs
    {
        public StageRotationCalibrationChangedEventArgs(bool isSet, BeamType beamType, Angle angle)
        {
            CalibrationIsSet = isSet;
            BeamType = beamType;
            Angle = angle;
        }

        public bool CalibrationIsSet { get; private set; }

        public BeamType BeamType { get; private set; }

        public Angle Angle { get; private set; }
    }
}
