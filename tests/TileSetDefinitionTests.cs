/*
 * xUnit tests that pin the behaviour of TileSetDefinition, mostly by saving it to an XML string
 * with DataContractSerializer and restoring it again. Save and Restore build a serializer for the
 * static type T, so the same contract is used in both directions. The tests cover the defaults and
 * Guid of a new recipe, the round trip of nested values, object identity within one graph, and a
 * stored recipe that lacks its colour depth. They also check the values the recipe derives from
 * its beam type, its tile origin and its autofocus and working distance settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Rendario.Applications.SAL;
using Rendario.Common.Metadata;
using Rendario.Types;
using RENDARIO.Applications.Tiling.Interfaces;
using Xunit;

namespace RENDARIO.Applications.Tiling.Interfaces.Tests
{
    public class TileSetDefinitionTests
    {
        /// <summary>
        /// The XmlWriter must be disposed, which flushes it, before the StringWriter is read; the
        /// using block closes before ToString for that reason.
        /// </summary>
        private static string Save<T>(T graph)
        {
            var writer = new StringWriter();
            using (var xml = XmlWriter.Create(writer))
            {
                new DataContractSerializer(typeof(T)).WriteObject(xml, graph);
            }
            return writer.ToString();
        }

        /// <summary>
        /// The cast fails if the XML root was written for a different type than T.
        /// </summary>
        private static T Restore<T>(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }

        [Fact]
        public void NewRecipeHasItsDefaultsAndResolvesItsEngineType()
        {
            // Uri serves only as a type that Type.GetType can find again from the stored
            // EngineType string.
            var recipe = new TileSetDefinition(typeof(Uri));

            Assert.Equal(1u, recipe.ScanInterlacing);
            Assert.Equal(1u, recipe.LineIntegration);
            Assert.False(recipe.IsPreview);
            Assert.Equal(8, recipe.ColorDepth);
            Assert.NotEqual(Guid.Empty, recipe.Guid);
            // Each construction draws its own Guid, so two new recipes never compare equal by
            // Guid.
            Assert.NotEqual(recipe.Guid, new TileSetDefinition(typeof(Uri)).Guid);
            Assert.Equal(typeof(Uri), Type.GetType(recipe.EngineType));
            // A null engine type is pinned to throw NullReferenceException rather than an argument
            // exception.
            Assert.Throws<NullReferenceException>(() => new TileSetDefinition(null));
        }

        [Fact]
        public void SavedRecipeRestoresItsValuesAndGuid()
        {
            var recipe = new TileSetDefinition(typeof(Uri));
            recipe.HorizontalFieldWidth = new Length(0.0001, LengthUnit.Metre);
            // Only X and R are set, so the test can check that an unset coordinate stays unset
            // after the round trip (HasY false).
            recipe.TileOrigin = new Position { X = 0.001, R = 0.5 };
            recipe.TileMap = new List<Point> { new Point(1, 2) };
            recipe.Quads = new List<Tuple<int, Detector>> { Tuple.Create(3, new Detector("ETD")) };
            // Assert.Equal compares the restored object with a boxed 2.5, so it passes only if the
            // value comes back as a double and not, for instance, as a string.
            recipe.GdiCustomParameters = new Dictionary<string, object> { { "gain", 2.5 } };
            recipe.BeamTiltCorrectionOn = true;
            recipe.StageSettleDelay = TimeSpan.FromSeconds(2);

            var restored = Restore<TileSetDefinition>(Save(recipe));

            Assert.Equal(recipe.Guid, restored.Guid);
            Assert.Equal(0.0001, restored.HorizontalFieldWidth.Value);
            Assert.Equal(LengthUnit.Metre, restored.HorizontalFieldWidth.Unit);
            Assert.Equal(0.001, restored.TileOrigin.X);
            Assert.Equal(0.5, restored.TileOrigin.R);
            Assert.False(restored.TileOrigin.HasY);
            Assert.Equal(new Point(1, 2), restored.TileMap.Single());
            Assert.Equal(3, restored.Quads.Single().Item1);
            Assert.Equal("ETD", restored.Quads.Single().Item2.Name);
            Assert.Equal(2.5, restored.GdiCustomParameters["gain"]);
            Assert.True(restored.BeamTiltCorrectionOn);
            Assert.Equal(TimeSpan.FromSeconds(2), restored.StageSettleDelay);
        }

        [Fact]
        public void RecipeReachedTwiceRestoresAsOneObject()
        {
            var recipe = new TileSetDefinition(typeof(Uri));

            // The same recipe appears twice in one graph; Assert.Same passes only if the contract
            // keeps object identity instead of restoring two copies.
            var restored = Restore<List<TileSetDefinition>>(Save(new List<TileSetDefinition> { recipe, recipe }));

            Assert.Same(restored[0], restored[1]);
        }

        [Fact]
        public void StoredRecipeWithoutColorDepthReadsBackEight()
        {
            var recipe = new TileSetDefinition(typeof(Uri)) { ColorDepth = 16 };
            var xml = XDocument.Parse(Save(recipe));
            // Removing the element imitates a recipe stored without a colour depth. Single throws
            // if the saved XML holds no such element or more than one.
            xml.Root.Elements().Single(e => e.Name.LocalName == "colorDepth").Remove();

            // DataContractSerializer does not run constructors, so the 8 read back here, instead
            // of the saved 16, has to be supplied during deserialization itself.
            Assert.Equal(8, Restore<TileSetDefinition>(xml.ToString()).ColorDepth);
        }

        /// <summary>
        /// Each beam type must turn on exactly one of the three flags.
        /// </summary>
        [Theory]
        [InlineData(BeamType.Electron, true, false, false)]
        [InlineData(BeamType.Ion, false, true, false)]
        [InlineData(BeamType.Infrared, false, false, true)]
        public void BeamFlagsFollowBeamType(BeamType beamType, bool electron, bool ion, bool infrared)
        {
            var recipe = new TileSetDefinition(typeof(Uri)) { BeamType = beamType };

            Assert.Equal(electron, recipe.IsElectronBeam);
            Assert.Equal(ion, recipe.IsIonBeam);
            Assert.Equal(infrared, recipe.IsInfraredBeam);
        }

        [Fact]
        public void TileOriginGivesLengthsInMetresAndAnglesInRadians()
        {
            var recipe = new TileSetDefinition(typeof(Uri));
            // All five coordinates are set, because missing ones make the derived values null, as
            // the next test shows.
            recipe.TileOrigin = new Position { X = 0.001, Y = 0.002, Z = 0.003, R = 0.4, AT = 0.5 };

            Assert.Equal(0.001, recipe.TileOriginXYLength.X.Value);
            Assert.Equal(0.002, recipe.TileOriginXYLength.Y.Value);
            Assert.Equal(LengthUnit.Metre, recipe.TileOriginXYLength.Y.Unit);
            Assert.Equal(0.003, recipe.TileOriginZLength.Value);
            Assert.Equal(LengthUnit.Metre, recipe.TileOriginZLength.Unit);
            Assert.Equal(0.4, recipe.TileOriginRAngle.Value);
            Assert.Equal(0.5, recipe.TileOriginTAngle.Value);
            Assert.Equal(AngleUnit.Radians, recipe.TileOriginTAngle.Unit);
        }

        [Fact]
        public void TileOriginValuesAreNullWhenACoordinateOrTheOriginIsMissing()
        {
            var recipe = new TileSetDefinition(typeof(Uri));
            // With no origin at all, all four derived values are null.
            AssertNoOriginValues(recipe);

            // With an origin that has only X, all four derived values are still null, including Z,
            // R and T.
            recipe.TileOrigin = new Position { X = 0.001 };
            AssertNoOriginValues(recipe);
        }

        private static void AssertNoOriginValues(TileSetDefinition recipe)
        {
            Assert.Null(recipe.TileOriginXYLength);
            Assert.Null(recipe.TileOriginZLength);
            Assert.Null(recipe.TileOriginRAngle);
            Assert.Null(recipe.TileOriginTAngle);
        }

        [Fact]
        public void WorkingDistanceRulesFollowInitialAutoFocus()
        {
            // Autofocus alone turns on neither working distance rule. Setting a working distance
            // enables the initial one, and turning autofocus off then moves the rule to every
            // tile.
            var recipe = new TileSetDefinition(typeof(Uri)) { InitialAutoFocus = true };
            Assert.False(recipe.UseInitialWorkingDistance);
            Assert.False(recipe.UseWorkingDistancePerTile);

            recipe.WorkingDistance = new Length(0.004, LengthUnit.Metre);
            Assert.True(recipe.UseInitialWorkingDistance);

            recipe.InitialAutoFocus = false;
            Assert.False(recipe.UseInitialWorkingDistance);
            Assert.True(recipe.UseWorkingDistancePerTile);
        }
    }
}
