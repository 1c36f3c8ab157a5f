// Stand-in for the tile acquisition engine of an imaging system, a device that is not rebuilt
// here: it walks the recipe's tiles on a worker thread and writes a blank image for each.
using System;
using System.IO;
using System.Threading;
using Rendario.Imaging;
using RENDARIO.Applications.Tiling.Interfaces;

namespace RENDARIO.Applications.Tiling.Example
{
    /// <summary>
    /// Each call gives a new engine with its own gate, flag and recipe; engines share nothing.
    /// </summary>
    public class StandInTileAcquisitionFactory : ITileAcquisitionFactory
    {
        public ITileAcquisition Create()
        {
            return new StandInTileAcquisition();
        }
    }

    /// <summary>
    /// The per-tile callbacks are explicit members of ITileRecipeExchangeContract, so AcquireTile
    /// reaches them only through that interface and turns each one into the public events below.
    /// </summary>
    public class StandInTileAcquisition : ITileAcquisition, ITileRecipeExchangeContract
    {
        /// <summary>
        /// Walk waits on this gate before each tile. It starts signalled so that a new engine is
        /// not paused; Pause closes it, while Resume and Stop open it.
        /// </summary>
        private readonly ManualResetEventSlim resumed = new ManualResetEventSlim(true);
        /// <summary>
        /// The flag is written by whatever thread calls Stop or Run and read by the worker, so it
        /// is volatile to make the worker see the change.
        /// </summary>
        private volatile bool stopRequested;
        /// <summary>
        /// Set by Run and then read on the worker thread, both for the walk itself and for the Guid
        /// that every tile event carries.
        /// </summary>
        private TileSetDefinition tileSet;
        private string destinationFolder;

        public TileAcquisitionState TileAcquisitionState { get; private set; }

        public string CurrentActivityDescription { get; private set; }

        public event EventHandler<ActivityDescriptionChangedEventArgs> CurrentActivityDescriptionChanged;
        public event EventHandler<StateChangedEventArgs> TileAcquisitionStateChanged;
        public event EventHandler<TileStartEventArgs> TileStart;
        public event EventHandler<TileFinishEventArgs> TileFinish;
        public event EventHandler<TileAcquiredEventArgs> TileAcquired;
        public event EventHandler<TileErrorEventArgs> TileError;
        public event EventHandler<StageRotationCalibrationChangedEventArgs> StageRotationCalibrationChanged;
        public event EventHandler Started;
        public event EventHandler Stopped;
        public event EventHandler Completed;

        /// <summary>
        /// Returns at once; the tiles are walked on a worker thread.
        /// </summary>
        public void Run(TileSetDefinition tileSet, string destinationFolder, string projectPath)
        {
            this.tileSet = tileSet;
            this.destinationFolder = destinationFolder;
            // Clearing the flag and reopening the gate lets an engine that was stopped, or left
            // paused, run again.
            stopRequested = false;
            resumed.Set();
            // A new foreground thread is started for each run, so the process stays alive until
            // the walk ends.
            new Thread(Walk).Start();
        }

        public void Stop()
        {
            stopRequested = true;
            // Opening the gate wakes a walk that is blocked in Pause. Without this, a paused walk
            // would never see the flag or raise Stopped.
            resumed.Set();
        }

        public void Pause()
        {
            // The gate is checked only between tiles, so a tile already under way still finishes.
            // The Paused state is raised on the thread that calls Pause.
            resumed.Reset();
            SetState(TileAcquisitionState.Paused);
        }

        public void Resume()
        {
            // Running is reported before the gate opens, so listeners see it before the worker
            // takes the next tile.
            SetState(TileAcquisitionState.Running);
            resumed.Set();
        }

        private void Walk()
        {
            SetState(TileAcquisitionState.Running);
            Started?.Invoke(this, EventArgs.Empty);
            // The calibration is reported as set exactly when the recipe has a ScanRotation,
            // together with the recipe's beam type and that angle.
            StageRotationCalibrationChanged?.Invoke(this, new StageRotationCalibrationChangedEventArgs(
                tileSet.ScanRotation != null, tileSet.BeamType, tileSet.ScanRotation));
            // Tiles are walked row by row: with three columns, index 4 gives row 4 / 3 = 1 and
            // column 4 % 3 = 1. If either count is zero, no tile is taken and Completed follows at
            // once.
            for (uint tile = 0; tile < tileSet.Rows * tileSet.Columns; tile++)
            {
                // The stop check comes after the wait, so a Stop issued during a pause ends the
                // walk without taking another tile.
                resumed.Wait();
                if (stopRequested)
                {
                    break;
                }
                AcquireTile(this, tile / tileSet.Columns, tile % tileSet.Columns);
            }
            // Idle is set before the final event, and the stop flag decides whether that event is
            // Stopped or Completed.
            SetState(TileAcquisitionState.Idle);
            (stopRequested ? Stopped : Completed)?.Invoke(this, EventArgs.Empty);
        }

        private void AcquireTile(ITileRecipeExchangeContract contract, uint row, uint column)
        {
            contract.TileStart(row, column);
            contract.SetCurrentActivityMessage(string.Format("Acquiring tile {0},{1}", row, column));
            var resolution = tileSet.BeamResolution;
            // The image is width times height zero bytes, one byte per pixel, for example 64 × 48
            // = 3072.
            var image = new AdornedImage(resolution.Width, resolution.Height, new byte[resolution.Width * resolution.Height]);
            // The format receives row and then column, so tile_{0}_{1}.raw at row 1, column 2
            // gives tile_1_2.raw.
            var filename = string.Format(tileSet.ImageFilenameFormat, row, column);
            try
            {
                // Only IOException, which includes a missing folder, becomes a TileError; the tile
                // is then reported neither as acquired nor as finished.
                File.WriteAllBytes(Path.Combine(destinationFolder, filename), image.Data);
            }
            catch (IOException exception)
            {
                contract.Error(exception);
                return;
            }
            // Reaches TileAcquired and then TileFinish, in that order.
            contract.TileComplete(row, column, image, filename);
        }

        private void SetState(TileAcquisitionState state)
        {
            TileAcquisitionState = state;
            // The event is raised on whichever thread calls SetState: the worker inside Walk, or
            // the caller of Pause or Resume.
            TileAcquisitionStateChanged?.Invoke(this, new StateChangedEventArgs { NewState = state });
        }

        void ITileRecipeExchangeContract.TileStart(uint row, uint column)
        {
            TileStart?.Invoke(this, new TileStartEventArgs { TileSetGuid = tileSet.Guid, Row = row, Column = column });
        }

        void ITileRecipeExchangeContract.TileComplete(uint row, uint column, AdornedImage image, string filename)
        {
            // Each tile is reported as a single channel, with index 0, under the current recipe's
            // Guid.
            TileAcquired?.Invoke(this, new TileAcquiredEventArgs
            {
                TileSetGuid = tileSet.Guid, Row = row, Column = column, ChannelIndex = 0, Filename = filename
            });
            TileFinish?.Invoke(this, new TileFinishEventArgs { TileSetGuid = tileSet.Guid, Row = row, Column = column });
        }

        void ITileRecipeExchangeContract.Error(Exception exception)
        {
            TileError?.Invoke(this, new TileErrorEventArgs { TileSetGuid = tileSet.Guid, Exception = exception });
        }

        void ITileRecipeExchangeContract.SetCurrentActivityMessage(string activityDescription)
        {
            // The property is stored before the event is raised, so a handler that reads
            // CurrentActivityDescription sees the new text.
            CurrentActivityDescription = activityDescription;
            CurrentActivityDescriptionChanged?.Invoke(this, new ActivityDescriptionChangedEventArgs
            {
                TileSetGuid = tileSet.Guid, ActivityDescription = activityDescription
            });
        }
    }
}
