/*
 * Builds a two-by-three tiling recipe, saves it to XML with DataContractSerializer and reads it
 * back, then prints values that the restored recipe derives. It then drives StandInTileAcquisition
 * twice through its events. The first run is paused from the handler of the first finished tile
 * and resumed from the main thread until Completed. The second run writes into a subfolder that is
 * never created, so its first tile fails and the TileError handler stops the walk. Three
 * ManualResetEventSlim signals let the main thread wait for events that are raised on the engine's
 * worker thread.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using Rendario.Applications.SAL;
using Rendario.Types;
using RENDARIO.Applications.Tiling.Interfaces;

namespace RENDARIO.Applications.Tiling.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument, if given, is the output folder; otherwise a fixed folder under
            // the temp path is used. CreateDirectory does nothing if the folder already exists.
            var folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "tiling-example");
            Directory.CreateDirectory(folder);

            // The engine is made first because the recipe is built from the engine's type.
            ITileAcquisition engine = new StandInTileAcquisitionFactory().Create();
            // Six tiles result, and each is written as 64 by 48 zero bytes, that is 3072 bytes per
            // file.
            var recipe = new TileSetDefinition(engine.GetType())
            {
                Rows = 2,
                Columns = 3,
                OverlapHorizontal = new Percentage(10),
                OverlapVertical = new Percentage(15),
                HorizontalFieldWidth = new Length(0.0001, LengthUnit.Metre),
                ImageFilenameFormat = "tile_{0}_{1}.raw",
                BeamResolution = new ScanResolution(64, 48),
                ScanRotation = new Angle(0.1, AngleUnit.Radians),
                TileOrigin = new Position { X = 0.001, Y = 0.002, R = 0.3 },
                WorkingDistance = new Length(0.004, LengthUnit.Metre),
                InitialAutoFocus = true
            };

            var recipePath = Path.Combine(folder, "recipe.xml");
            // One serializer serves both the write and the read, and the read yields a separate
            // object, so the printed values come from the saved XML.
            var serializer = new DataContractSerializer(typeof(TileSetDefinition));
            using (var stream = File.Create(recipePath))
            {
                serializer.WriteObject(stream, recipe);
            }
            TileSetDefinition restored;
            using (var stream = File.OpenRead(recipePath))
            {
                restored = (TileSetDefinition)serializer.ReadObject(stream);
            }

            // The Guid is compared to show that it survives the round trip rather than being
            // replaced on restore.
            Console.WriteLine("Recipe saved as {0}; Guid kept: {1}", recipePath, restored.Guid == recipe.Guid);
            Console.WriteLine("Engine type: {0}", Type.GetType(restored.EngineType));
            Console.WriteLine("Beam: electron {0}, ion {1}, infrared {2}",
                restored.IsElectronBeam, restored.IsIonBeam, restored.IsInfraredBeam);
            // The derived origin values can be null, for example when the origin lacks a
            // coordinate, so the check here and the Show helpers print none for them.
            var xy = restored.TileOriginXYLength;
            Console.WriteLine("Tile origin: XY {0}, Z {1}, R {2}, T {3}",
                xy == null ? "none" : Show(xy.X) + " " + Show(xy.Y), Show(restored.TileOriginZLength),
                Show(restored.TileOriginRAngle), Show(restored.TileOriginTAngle));
            Console.WriteLine("Use initial working distance: {0}; working distance per tile: {1}",
                restored.UseInitialWorkingDistance, restored.UseWorkingDistancePerTile);

            // Run returns before any tile is taken, so these signals are the only way the main
            // thread learns that the walk has reached a point.
            var paused = new ManualResetEventSlim();
            var completed = new ManualResetEventSlim();
            var stopped = new ManualResetEventSlim();
            // All these handlers, like the two below, run on the thread that raises the event,
            // mostly the worker, and they stay attached for both runs.
            engine.TileAcquisitionStateChanged += (sender, e) => Console.WriteLine("State: {0}", e.NewState);
            engine.Started += (sender, e) => Console.WriteLine("Started");
            engine.StageRotationCalibrationChanged += (sender, e) => Console.WriteLine(
                "Calibration set: {0}, {1} beam, {2}", e.CalibrationIsSet, e.BeamType, Show(e.Angle));
            engine.TileStart += (sender, e) => Console.WriteLine("Tile start: {0},{1}", e.Row, e.Column);
            engine.CurrentActivityDescriptionChanged += (sender, e) => Console.WriteLine("Activity: {0}", e.ActivityDescription);
            engine.TileAcquired += (sender, e) => Console.WriteLine(
                "Tile acquired: {0},{1} channel {2} as {3}", e.Row, e.Column, e.ChannelIndex, e.Filename);
            engine.TileFinish += (sender, e) => Console.WriteLine("Tile finish: {0},{1}", e.Row, e.Column);
            engine.TileError += (sender, e) => Console.WriteLine("Tile error: {0}", e.Exception.Message);
            engine.Completed += (sender, e) =>
            {
                Console.WriteLine("Completed");
                completed.Set();
            };
            engine.Stopped += (sender, e) =>
            {
                Console.WriteLine("Stopped");
                stopped.Set();
            };

            // The first tile pauses the walk from the engine's own thread, so the pause surely
            // falls while it runs; the second run stops at its first error likewise.
            engine.TileFinish += (sender, e) =>
            {
                // The paused signal also works as a once-only flag, so later tiles and the whole
                // second run never pause. It is set only after Pause has closed the engine's gate;
                // set earlier, the main thread could call Resume first and the walk would then
                // stay paused.
                if (!paused.IsSet)
                {
                    engine.Pause();
                    paused.Set();
                }
            };
            // The first run is expected to have no errors. In the second run, the flag that Stop
            // sets makes the walk end before its next tile and raise Stopped instead of Completed.
            engine.TileError += (sender, e) => engine.Stop();

            engine.Run(restored, folder, folder);
            // Waiting here guarantees that Resume comes after Pause, so the engine continues past
            // the first tile.
            paused.Wait();
            engine.Resume();
            completed.Wait();

            // The same engine and recipe are reused, because Run clears the stop flag and reopens
            // the gate. File.WriteAllBytes into the missing folder throws
            // DirectoryNotFoundException, which is an IOException, so the error reaches TileError.
            engine.Run(restored, Path.Combine(folder, "no-such-folder"), folder);
            stopped.Wait();
        }

        /// <summary>
        /// Prints the value followed by the unit's enum name, for example 0.004 Metre, or none for
        /// null.
        /// </summary>
        private static string Show(Length length)
        {
            return length == null ? "none" : length.Value + " " + length.Unit;
        }

        private static string Show(Angle angle)
        {
            return angle == null ? "none" : angle.Value + " " + angle.Unit;
        }
    }
}
