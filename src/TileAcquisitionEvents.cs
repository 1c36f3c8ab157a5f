/*
 * Defines the argument types for the tile acquisition events. Every type except
 * StateChangedEventArgs tags its payload with the TileSetGuid of the tile set concerned, and the
 * tile types locate a tile by Row and Column.
 */
using System;

namespace RENDARIO.Applications.Tiling.Interfaces
{
    #region Event Args

    
    public class ActivityDescriptionChangedEventArgs : EventArgs
    {
        public Guid TileSetGuid { get; set; }
        public string ActivityDescription { get; set; }
    }

    public class TileErrorEventArgs : EventArgs
    {
        public Guid TileSetGuid { get; set; }
        public Exception Exception { get; set; }
    }

    public class TileStartEventArgs : EventArgs
    {
        public Guid TileSetGuid { get; set; }
        /// <summary>
        /// Row and Column are unsigned, like the Rows and Columns counts of TileSetDefinition, so a
        /// tile index can never be negative.
        /// </summary>
        public uint Row { get; set; }
        public uint Column { get; set; }
    }

    public class TileFinishEventArgs : EventArgs
    {
        public Guid TileSetGuid { get; set; }
        public uint Row { get; set; }
        public uint Column { get; set; }
    }

    public class TileAcquiredEventArgs : EventArgs
    {
        public Guid TileSetGuid { get; set; }
        public uint Row { get; set; }
        public uint Column { get; set; }
        /// <summary>
        /// ChannelIndex is a signed int, unlike the uint tile coordinates, and appears only on this
        /// event together with the written file name.
        /// </summary>
        public int ChannelIndex { get; set; }
        public string Filename { get; set; }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public TileAcquisitionState NewState { get; set; }
    }

    #endregion
}
