/*
 * Holds import preferences for tessellation settings, a reader that turns a stroke font file into
 * line primitives for text, and plain option holders. The preference properties store their values
 * through the base class indexer, and the LevelOfDetail and UseExactChordHeight setters pass
 * browsable states for the dependent properties to ChangeBrowsableState. CatiaFontReader parses
 * the file once in its constructor. It reads grid dimensions from the header and builds a
 * dictionary of hex-tagged glyph stroke strings. TextToPolylines then looks up each character,
 * converts its relative offsets into scaled, matrix-transformed vertices and appends the result
 * only if every glyph was found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Configuration;

using Selmevex.Core.Component.Cad;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility.Math;
using Primitives = Selmevex.Core.Framework.Primitives;

namespace Selmevex.Core.Component.Cad.Implementation.Formats
{
    /// <summary>
    /// Abstract base for the tessellation preferences; each property reads and writes its value
    /// through the string-keyed indexer under its own name.
    /// </summary>
    [SettingsGroupName("CadFileFormatNonParasolidPreferencesWithHoopsTessellation")]
    public abstract class CadFileFormatNonParasolidPreferencesWithHoopsTessellation : CadFileFormatImportPreferencesWithNonParasolidOptions
    {
        [Category("Tessellation Preferences")]
        [DisplayName("Level Of Detail")]
        [Description("Preset level of detail at which to tessellate the incoming geometric data.\r\n" +
                     "Extra Low:   Chord Height Ratio = 50,    Angle Tolerance = 40\r\n" +
                     "Low:         Chord Height Ratio = 600,   Angle Tolerance = 40\r\n" +
                     "Medium:      Chord Height Ratio = 2000,  Angle Tolerance = 40\r\n" +
                     "High:        Chord Height Ratio = 5000,  Angle Tolerance = 30\r\n" +
                     "Extra High:  Chord Height Ratio = 10000, Angle Tolerance = 20\r\n" +
                     "Custom: No preset values, allows parameters to be set directly")]
        [PreferenceKey("LevelOfDetail", "Selmevex.Core.CadAdapter.CATIA.LevelOfDetail")]
        [DefaultSettingValue("Medium")]
        [UserScopedSetting()]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Browsable(true)]
        public HoopsLOD LevelOfDetail
        {
            get { return (HoopsLOD)this["LevelOfDetail"]; }
            set
            {
                this["LevelOfDetail"] = value;
                // A missing or non-bool UseExactChordHeight value falls back to false here through
                // the nullable cast.
                bool useMax = this["UseExactChordHeight"] as bool? ?? false;
                bool isCustom = (value == HoopsLOD.Custom);
                // ChordHeight and MaxChordHeight get opposite states, so in Custom mode exactly
                // one of the two is browsable, and neither is outside Custom.
                ChangeBrowsableState("ChordHeight", isCustom && !useMax);
                ChangeBrowsableState("AngleTolerance", isCustom);
                ChangeBrowsableState("UseExactChordHeight", isCustom);
                ChangeBrowsableState("MaxChordHeight", isCustom && useMax);
            }
        }

        [Category("Tessellation Preferences")]
        [DisplayName("Chord Height Ratio")]
        [Description("Ratio of the diagonal length of the bounding box to the tessellation chord height.  Higher numbers give a more detailed tessellation.")]
        [PreferenceKey("ChordHeight", "Selmevex.Core.CadAdapter.CATIA.ChordHeight")]
        [DefaultSettingValue("2000")]
        [UserScopedSetting]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(false)]
        public float ChordHeight
        {
            get { return (float)this["ChordHeight"]; }
            // Clamps to 50 through 10000, the span of the Extra Low to Extra High presets; for
            // example, 20000 is stored as 10000 and 10 as 50.
            set { this["ChordHeight"] = Math.Min(Math.Max(value, 50), 10000); }
        }
        [Category("Tessellation Preferences")]
        [DisplayName("Angle Tolerance")]
        [Description("Maximum angle between two line segments in tessellation.  Lower numbers give a more detailed tessellation.")]
        [PreferenceKey("AngleTolerance", "Selmevex.Core.CadAdapter.CATIA.AngleTolerance")]
        [DefaultSettingValue("40")]
        [UserScopedSetting]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(false)]
        public float AngleTolerance
        {
            get { return (float)this["AngleTolerance"]; }
            // Clamps to 10 through 40; for example, 5 is stored as 10 and 90 as 40.
            set { this["AngleTolerance"] = Math.Min(Math.Max(value, 10), 40); }
        }
        [Category("Tessellation Preferences")]
        [DisplayName("Use Exact Chord Height")]
        [Description("Set to true to specify Max Chord Height instead of Chord Height Ratio")]
        [PreferenceKey("UseExactChordHeight")]
        [DefaultSettingValue("false")]
        [UserScopedSetting]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(false)]
        public bool UseExactChordHeight
        {
            get { return (bool)this["UseExactChordHeight"]; }
            set
            {
                this["UseExactChordHeight"] = value;
                // A missing or non-HoopsLOD stored value yields the enum's default value through
                // GetValueOrDefault.
                bool isCustom = (this["LevelOfDetail"] as HoopsLOD?).GetValueOrDefault() == HoopsLOD.Custom;
                // Mirrors the LevelOfDetail setter, so the visibility rules hold whichever of the
                // two properties changes last.
                ChangeBrowsableState("ChordHeight", isCustom && !value);
                ChangeBrowsableState("MaxChordHeight", isCustom && value);
            }
        }
        [Category("Tessellation Preferences")]
        [DisplayName("Chord Height In mm")]
        [Description("Precise Maximum Chord Height specified in millimeters, smaller values give finer tessellation.  Be careful, " +
                     "setting this value too small for your model could result in extremely large tessellation sizes.")]
        [PreferenceKey("MaxChordHeight")]
        [DefaultSettingValue("0")]
        [UserScopedSetting]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(false)]
        public float MaxChordHeight
        {
            get { return (float)this["MaxChordHeight"]; }
            // Negative input is stored as 0, which is also the default value.
            set { this["MaxChordHeight"] = (value < 0) ? 0 : value; }
        }
    }

    /// <summary>
    /// Raw stroke text for one glyph: space-separated integer pairs, taken from the text after the
    /// tag and possibly joined from several file lines.
    /// </summary>
    public class StrokeData
    {
        public string data;
        public StrokeData(string entData)
        {
            data = entData;
        }
    }

    /// <summary>
    /// Parses a stroke font file and produces polyline
    /// vertices that may be used to draw that font
    /// </summary>
    public class CatiaFontReader
    {
        /// <summary>
        /// Tag of the entity being parsed; used with currentData and unfinishedEntity while an
        /// entity spans several lines.
        /// </summary>
        private int currentTag = 0;
        /// <summary>
        /// Glyph cell width in font grid units; character i is offset by i times this value.
        /// </summary>
        private int xGrid = 0;
        /// <summary>
        /// Grid height, used as the divisor that maps grid units onto fontHeight.
        /// </summary>
        private int yGrid = 0;
        private readonly Dictionary<int, StrokeData> entityDict = new Dictionary<int, StrokeData>();
        private bool unfinishedEntity = false;
        private string currentData = null;
        /// <summary>
        /// Shared between TextToPolylines and GetStrokeDataForChar, which only ever clears it.
        /// </summary>
        private bool success = true;
        
        /// <summary>
        /// Called by client code to read in a font file.
        /// </summary>
        public CatiaFontReader(string fontFileName)
        {
            ReadFile(fontFileName);
        }

        /// <summary>
        /// Given a text string, insertion point, and font size, produces polylines in the correct location.
        /// </summary>
        public bool TextToPolylines(string text, Vector3d textPosition, float fontHeight,
            Vector3d xVector, Vector3d yVector, Color4f lineColor, Primitives.Primitives primitives)
        {
            //Create a transformation matrix that transforms local stroke font coordinates into global coordinates
            Matrix4x4 transformMatrix = new Matrix4x4();
            // The matrix carries the insertion point and the orientation from the two axis
            // vectors, and it is applied to every scaled glyph vertex.
            transformMatrix.SetTranslate(textPosition);
            transformMatrix.SetRotations(xVector, yVector);

            // Reset before each string, because a glyph lookup can only set it false.
            success = true;
            Primitives.Primitives strokes = GetStrokeDataForString(text, fontHeight, lineColor, transformMatrix);

            // Strokes are only appended when every character of this string was found.
            if (success)
                primitives.AppendPrimitives(strokes);

            return success;
        }

        private Primitives.Primitives GetStrokeDataForString(string text, float fontHeight, Color4f color, Matrix4x4 matrix)
        {
            //String is composed of characters.  Traverse across the string and
            //produce polylines for each individual character
            Primitives.Primitives primitives = new Primitives.Primitives();
            // All characters share one Lines group; each stroke becomes its own vertex index list
            // within it.
            var polyGroup = primitives.NewOrReusePrimitiveGroup(Primitives.PrimitiveType.Lines, color);
            // Each UTF-16 code unit is used as the lookup key, matching the integer parsed from
            // the hex tag.
            for(int i = 0; i < text.Count(); i++)
                GetStrokeDataForChar(Convert.ToInt32(text[i]), fontHeight, matrix, i, ref primitives, polyGroup);

            return primitives;
        }

        private void GetStrokeDataForChar(int charCode, float fontHeight, Matrix4x4 matrix, int xIndex, ref Primitives.Primitives primitives, Primitives.PrimitiveGroup polyGroup)
        {
            //Lookup table uses charCode to access stroke data
            StrokeData strokeData;
            if(!entityDict.TryGetValue(charCode, out strokeData))
            {
                // A missing glyph clears success for the current TextToPolylines call, which then
                // returns false and appends nothing.
                success = false;
                return;
            }

            //Each tuple of two numbers in the string corresponds to a relative 2D coordinate offset.
            string[] vertexCoords = strokeData.data.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            //Produce polyline data
            List<int> vertexIndexList = new List<int>();


            //integer grid coordinates (xGrid, yGrid) are read from the font file, and then scaled by fontHeight
            float fontScale = fontHeight / (float)yGrid;
            int currentX = 0;
            int currentY = 0;
            // Fixed-pitch layout: with xGrid 20, the third character (i = 2) starts at grid x 40.
            int xOffset = xIndex * xGrid;

            // Tokens are consumed in pairs; a ";" pair is skipped.
            for (int i = 0; i < vertexCoords.Length; i += 2)
            {
                if (vertexCoords[i] == ";")// Data is done for this character
                    continue;

                int localX = Convert.ToInt32(vertexCoords[i]);
                int localY = Convert.ToInt32(vertexCoords[i + 1]);
                // The pair (128, 0) is a pen-up: the current polyline is flushed and a new one
                // begins. Later pairs stay relative to the running position, because currentX and
                // currentY are not reset.
                if (localX == 128 && localY == 0)
                {
                    primitives.AddVertexIndexList(polyGroup, vertexIndexList);
                    vertexIndexList = new List<int>();
                    continue;
                }
                // Only the very first pair is absolute; later pairs are deltas. For example, "2 3
                // 4 0 0 5" yields grid points (2,3), (6,3) and (6,8).
                if (i == 0)
                {
                    currentX = localX;
                    currentY = localY;
                }
                else
                {
                    currentX += localX;
                    currentY += localY;
                }
                // With yGrid 20 and fontHeight 10 the scale is 0.5, so grid point (6,8) on the
                // first character becomes local (3,4) before the matrix is applied.
                float x = (xOffset + currentX) * fontScale;
                float y = currentY * fontScale;
                Vector3d position = new Vector3d(x, y, 0);
                Vector3d scaledPosition = matrix.TransformPosition(position);
                Primitives.Mesh.Coords3f scaledVertex = new Primitives.Mesh.Coords3f(scaledPosition);

                vertexIndexList.Add(primitives.AddVertex(scaledVertex));
            }
            // Flushes the last polyline, which has no trailing pen-up marker.
            primitives.AddVertexIndexList(polyGroup, vertexIndexList);
        }

        private void ReadFile(string stepFileName)
        {
            // Leading lines starting with "/" are skipped as comments, and the first other line
            // must hold the grid dimensions. Every later line goes to ReadData.
            using (StreamReader sr = File.OpenText(stepFileName))
            {
                string s;
                do
                {
                    s = sr.ReadLine();
                } while (s != null && s.StartsWith("/"));
                
                GetXYGridDimensions(s);

                while ((s = sr.ReadLine()) != null)
                    ReadData(s);
            }
        }

        private void GetXYGridDimensions(string str)
        {
            string[] dims = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The header must contain exactly two whitespace-separated integers, such as "20 20";
            // otherwise an exception aborts construction.
            if (dims.Length != 2)
                throw new Exception("GetXYGridDimensions Expected two ints: " + str);
            else
            {
                xGrid = int.Parse(dims[0]);
                yGrid = int.Parse(dims[1]);
            }
        }

        private void ReadData(string readLine)
        {
            // A blank line between entities is skipped, so the next line starts a new entity.
            if (!unfinishedEntity && String.IsNullOrWhiteSpace(readLine))
                return;
            if (!unfinishedEntity)
                ReadNewCurrentEntity(readLine);
            else
                ReadUnfinishedCurrentEntity(readLine);

            // An entity ends on a line ending with ";". Until then, following lines are appended
            // directly to currentData by ReadUnfinishedCurrentEntity.
            unfinishedEntity = !readLine.EndsWith(";");
            
            if (!unfinishedEntity)
            {
                AddToEntityDict();
            }
        }

        private void ReadUnfinishedCurrentEntity(string readLine)
        {
            currentData = currentData + readLine;
        }

        private void ReadNewCurrentEntity(string readLine)
        {
            if(!String.IsNullOrWhiteSpace(readLine))
                ParseEntity(readLine);
        }
        private void ParseEntity(string readLine)
        {
            currentTag = ReadStartTag(readLine);
            currentData = ReadStartData(readLine);
        }

        private void AddToEntityDict()
        {
            // For duplicate tags the first definition wins, and later ones are dropped.
            if (!entityDict.ContainsKey(currentTag))
                entityDict.Add(currentTag, new StrokeData(currentData));
        }

        private string ReadStartData(string readLine)
        {
            // Stroke data begins at column 6, right after the tag field.
            return readLine.Substring(6);
        }

        private int ReadStartTag(string readLine)
        {
            // Characters 2 to 5 are read as four hex digits; for example, "0041" gives 65, the
            // code of 'A'.
            return Convert.ToInt32(readLine.Substring(2, 4), 16);
        }
    }
    
    /// <summary>
    /// Plain option holder for OBJ import; its fields carry no defaults or validation.
    /// </summary>
    public class ObjFormatOptions
    {
        public float weldVerticesThresholdInMm;
        public float faceBreakAngleInDegrees;
        public bool bodyHealingOption;
        public bool fillRemainingLoops;
        public bool generateFaceColors;
        public float objFileUnitsToMeters;
    }
}
