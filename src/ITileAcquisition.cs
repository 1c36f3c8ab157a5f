/*
 * Declares the contract for an engine that images a TileSetDefinition into a destination folder
 * for a project. It offers Stop, Pause and Resume, exposes its state and current activity text,
 * and raises events for state changes, activity changes and per-tile progress.
 */
using System;

namespace RENDARIO.Applications.Tiling.Interfaces
{
    public interface ITileAcquisition
    {
        void Run(TileSetDefinition tileSet, string destinationFolder, string projectPath);
        void Stop();
        void Pause();
        void Resume();
        /// <summary>
        /// Holds Idle, Paused or Running. The paired TileAcquisitionStateChanged event reports the
        /// new value in StateChangedEventArgs.NewState.
        /// </summary>
        TileAcquisitionState TileAcquisitionState { get; }
        string CurrentActivityDescription { get; }
        event EventHandler<ActivityDescriptionChangedEventArgs> CurrentActivityDescriptionChanged;
        event EventHandler<StateChangedEventArgs> TileAcquisitionStateChanged;
        event EventHandler<TileStartEventArgs> TileStart;
        event EventHandler<TileFinishEventArgs> TileFinish;
        event EventHandler<TileAcquiredEventArgs> TileAcquired;
        event EventHandler<TileErrorEventArgs> TileError;
        event EventHandler<StageRotationCalibrationChangedEventArgs> StageRotationCalibrationChanged;
        event EventHandler Started;
        event EventHandler Stopped;
        event EventHandler Completed;
    }
}
