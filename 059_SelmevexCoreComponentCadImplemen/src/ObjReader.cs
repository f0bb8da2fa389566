/*
 * Imports a Wavefront OBJ text file into a CAD document, making one CAD part per group under a new
 * top-level assembly. ReadObjFile resets per-read state and builds the logger and assembly.
 * ReadFile then passes every line to ReadData, which collects vertices, opens groups, applies
 * colors from usemtl lines or from an mtllib material file, and gathers fan-triangulated face
 * corners. A group's gathered corners become a PartMesh when the next vertex line, the next group
 * line or the end of the file arrives. SetPartMeshes then optionally welds, heals or splits each
 * group mesh by break angle and attaches it to its part. WriteGroupToFile writes one group back
 * out as a small OBJ file, used for diagnostic dumps.
 */
using Selmevex.Core.CadTranslation;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Presentation;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.TranslationLogging;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Selmevex.Core.Component.Cad.Implementation.Formats
{
    public class ObjReader
    {
        /// <summary>
        /// Separators for vertex and face tokens. Only single spaces and tabs count, so each
        /// consecutive separator yields its own token unless empty entries are removed.
        /// </summary>
        private static readonly char[] split = { ' ', '\t' };
        private List<Coords3f> vertexList;
        private List<ObjGroup> groupList;
        /// <summary>
        /// Counter that gives each group's single TriStripFace its FacePid; it is incremented once
        /// per created face mesh.
        /// </summary>
        private int currentFacePid = 555;
        private ICadDocument cadDocument;
        private int importActionId;
        private ObjGroup currentGroup;
        private ICadAssembly topLevelAssembly;
        private string objFilePath;
        private string objChildPathDirectory;
        /// <summary>
        /// Evaluated once when the reader is constructed, by checking whether a fixed marker file
        /// exists; it enables the child-file dumps in SetPartMeshes.
        /// </summary>
        bool debugHealing = System.IO.File.Exists(@"C:\temp\debug_triangulation.txt");
        private ObjFormatOptions objOptions;
        /// <summary>
        /// True while faceVertList holds corners for currentGroup that have not yet been built into
        /// its mesh.
        /// </summary>
        private bool isPendingPartMesh;
        /// <summary>
        /// Triangles (lists of zero-based vertexList indices) collected for the current group;
        /// BuildPendingPartMeshFromFaceVerts rebuilds the mesh from the whole list.
        /// </summary>
        private List<List<int>> faceVertList;
        private IDisposableLogger logger;
        private ObjMaterial currentMaterial;
        private Dictionary<string, ObjMaterial> materialDictionary;
        /// <summary>
        /// Scale applied to every parsed vertex; it is overwritten from the options in ReadObjFile
        /// before any line is read.
        /// </summary>
        private float objFileUnitsToMeters = 1.0f;
        /// <summary>
        /// Reports only whether the first line starts with the fixed proprietary header; the loop
        /// returns on that first line. An empty file gives false with success, and an open or read
        /// error gives a failed result carrying the exception message.
        /// </summary>
        public static IOutputArgs IsRenteroObjFile(string objFileName, out bool isRentero)
        {
            isRentero = false;
            try
            {
                using (StreamReader sr = File.OpenText(objFileName))
                {
                    string s;
                    while ((s = sr.ReadLine()) != null)
                    {
                        isRentero = s.StartsWith("# Rentero Proprietary Data | IVT OBJ Version 1.0", StringComparison.InvariantCulture);
                        return CoreOutputArgs.Succeed();
                    }
                    return CoreOutputArgs.Succeed();
                }
            }
            catch (Exception e)
            {
                return CoreOutputArgs.Fail(e.Message);
            }
        }

        /// <summary>
        /// Resets the collections for a new read. The child dump directory, named after the file
        /// with a "_children" suffix beside it, is only computed when the debug marker exists.
        /// </summary>
        private void Init(String objFileName)
        {
            vertexList = new List<Coords3f>();
            groupList = new List<ObjGroup>();
            materialDictionary = new Dictionary<string, ObjMaterial>();
            objFilePath = Path.GetDirectoryName(objFileName);
            if (debugHealing)
            {
                if (!String.IsNullOrEmpty(objFileName) && !String.IsNullOrEmpty(objFilePath))
                {
                    objChildPathDirectory = System.IO.Path.Combine(objFilePath, (Path.GetFileNameWithoutExtension(objFileName) + "_children"));
                }
            }
            faceVertList = new List<List<int>>();
        }

        /// <summary>
        /// Must run before ReadFile. It creates the top-level assembly that CreateNewGroup adds
        /// part instances to, and the logger that ReadData and SetPartMeshes write to. The logger
        /// is disposed when ReadFile returns.
        /// </summary>
        public IOutputArgs ReadObjFile(string objFileName, ICadDocument cadDoc, int impActId, ObjFormatOptions objFormatOptions)
        {
            Init(objFileName);
            importActionId = impActId;
            this.objOptions = objFormatOptions;
            this.objFileUnitsToMeters = objFormatOptions.objFileUnitsToMeters;
            // Creates the product's root assembly if it is missing, so the instance below always
            // has a parent.
            if (cadDoc.GetProduct().RootAssembly == null)
                cadDoc.GetProduct().CreateRootAssembly();
            cadDocument = cadDoc;

            var importExportReport = cadDocument.GetOrCreateImportExportReport(importActionId);
            // Messages go to the console at Debug level and into the import report for this action
            // at Information level.
            this.logger = new TranslationLoggerBuilder().Console(Microsoft.Extensions.Logging.LogLevel.Debug).Report(Microsoft.Extensions.Logging.LogLevel.Information, importExportReport).Build();
            using (this.logger)
            {
                string fileName = Path.GetFileName(objFileName);
                this.logger.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Processing object: " + fileName);
                topLevelAssembly = cadDocument.GetProduct().CreateCadAssembly();
                topLevelAssembly.Name = string.Copy(fileName);
                topLevelAssembly.ResetPublishedName(string.Copy(fileName));
                topLevelAssembly.ActionId = importActionId;

                var instance = cadDocument.GetProduct().CreateCadInstance();
                instance.ReferencedEntity = topLevelAssembly;
                instance.Name = fileName;
                instance.ResetPublishedName(string.Copy(fileName));
                // The instance gets a freshly constructed Matrix4x4 as its transform; groups'
                // instances below do the same.
                instance.SetTransform(new Matrix4x4());
                instance.ActionId = impActId;

                cadDoc.GetProduct().RootAssembly.AddInstance(instance);
                return ReadFile(objFileName);
            }

        }

        /// <summary>
        /// Parses all lines first, then builds the meshes and rebuilds the occurrence tree. Any
        /// exception from parsing or mesh building becomes a failed result with its message, so a
        /// bad line aborts the rest of the import.
        /// </summary>
        private IOutputArgs ReadFile(String objFileName)
        {
            try
            {
                using (StreamReader sr = File.OpenText(objFileName))
                {
                    string s;
                    while ((s = sr.ReadLine()) != null)
                    {
                        ReadData(s);
                    }
                }
                // Also flushes the last group's pending corners, which no later vertex or group
                // line triggered.
                SetPartMeshes();
                cadDocument.GetProduct().RebuildOccurrenceTree();
                return CoreOutputArgs.Succeed();
            }
            catch (Exception e)
            {
                return CoreOutputArgs.Fail(e.Message);
            }
        }
        
        /// <summary>
        /// The material file name is resolved relative to the OBJ file's directory. Errors,
        /// including a duplicate material name or a missing file, are returned as a failure instead
        /// of thrown.
        /// </summary>
        private IOutputArgs ReadMaterialFile(String mtlFileName)
        {
            var materialFileName = Path.Combine(objFilePath, mtlFileName);
            try
            {
                using (StreamReader sr = File.OpenText(materialFileName))
                {
                    string s;
                    while ((s = sr.ReadLine()) != null)
                    {
                        ReadMaterialData(s);
                    }
                }
                return CoreOutputArgs.Succeed();
            }
            catch (Exception e)
            {
                return CoreOutputArgs.Fail(e.Message);
            }
        }
        
        /// <summary>
        /// Handles only newmtl, Kd and d lines; any other line is ignored. Kd or d before any
        /// newmtl finds currentMaterial null and throws, which ReadMaterialFile turns into a
        /// failure.
        /// </summary>
        private void ReadMaterialData(string readLine)
        {
            if (readLine.StartsWith("newmtl ", StringComparison.InvariantCulture))
            {
                // Takes everything after "newmtl " as the name, spaces included. Dictionary.Add
                // throws if the same name appears twice.
                string materialName = readLine.Substring(7);
                currentMaterial = CreateNewMaterial(materialName);
                materialDictionary.Add(materialName, currentMaterial);
            }
            else if (readLine.StartsWith("Kd ", StringComparison.InvariantCulture))
            {
                // Split on single spaces, so exactly one space between the three values is needed
                // for tok[0..2] to hold them.
                string[] tok = readLine.Substring(3).Split(' ');
                Color4f diffuseColor = new Color4f(Convert.ToDouble(tok[0], CultureInfo.InvariantCulture), Convert.ToDouble(tok[1], CultureInfo.InvariantCulture),
                    Convert.ToDouble(tok[2], CultureInfo.InvariantCulture), 1.0);
                currentMaterial.diffuseColor = diffuseColor;
            }
            else if (readLine.StartsWith("d ", StringComparison.InvariantCulture))
            {
                string alphaString = readLine.Substring(2);
                currentMaterial.transparency = (float)Convert.ToDouble(alphaString, CultureInfo.InvariantCulture);
                // Copies the d value into the diffuse alpha, since groups take only diffuseColor
                // from a material.
                currentMaterial.diffuseColor = new Color4f(currentMaterial.diffuseColor.R, currentMaterial.diffuseColor.G, currentMaterial.diffuseColor.B, currentMaterial.transparency);
            }
        }
        
        private static ObjMaterial CreateNewMaterial(string materialName)
        {
            ObjMaterial mat = new ObjMaterial();
            mat.name = materialName;
            return mat;
        }

        /// <summary>
        /// Writes the header, every position of the unwelded mesh scaled by a fixed factor with six
        /// decimals, a group line, a usemtl line in the Color:R:G:B:A form that AddColorToGroup
        /// parses, and then the triangles of every strip. The stream is closed at the end.
        /// </summary>
        public static void WriteGroupToFile(string filePath, PartMesh originalPartMesh, ObjGroup group)
        {
            FileStream fs = File.Open(filePath, FileMode.Create);
            if (fs != null)
            {

                string sLine = "# Rentero Proprietary Data | IVT OBJ Version 1.0";
                Byte[] bySLine = Encoding.UTF8.GetBytes(sLine + "\n");
                fs.Write(bySLine, 0, bySLine.Length);


                foreach (Coords3f coords3 in originalPartMesh.PositionList)
                {
                    sLine = "v " + (coords3.x * (39.37007874015748)).ToString("F6") + " " + (coords3.y * (39.37007874015748)).ToString("F6") + " " + (coords3.z * (39.37007874015748)).ToString("F6");
                    bySLine = Encoding.UTF8.GetBytes(sLine + "\n");
                    fs.Write(bySLine, 0, bySLine.Length);
                }


                sLine = "";
                bySLine = Encoding.UTF8.GetBytes(sLine + "\n");
                fs.Write(bySLine, 0, bySLine.Length);

                sLine = "g " + group.name;
                bySLine = Encoding.UTF8.GetBytes(sLine + "\n");
                fs.Write(bySLine, 0, bySLine.Length);


                // Each channel is multiplied by 255 and truncated, e.g. R 0.5 becomes 127.
                sLine = "usemtl Color:"
                    + ((uint)(group.color.R * 255)).ToString() + ":"
                    + ((uint)(group.color.G * 255)).ToString() + ":"
                    + ((uint)(group.color.B * 255)).ToString() + ":"
                    + ((uint)(group.color.A * 255)).ToString();
                bySLine = Encoding.UTF8.GetBytes(sLine + "\n");
                fs.Write(bySLine, 0, bySLine.Length);

                sLine = "";
                bySLine = Encoding.UTF8.GetBytes(sLine + "\n");
                fs.Write(bySLine, 0, bySLine.Length);


                foreach (TriStripFace face in originalPartMesh.TriStripFaceList)
                {
                    foreach (TriStrip strip in face.StripData)
                    {
                        // Each triangle is written with 1-based position indices obtained through
                        // Vertex2PositionMap.
                        int v0 = strip.vertexList[0];
                        int v1 = strip.vertexList[1];
                        for (int primIndex = 2; primIndex < (strip.vertexList.Count); primIndex++)
                        {
                            int v2 = strip.vertexList[primIndex];
                            // On odd steps the last two corners are swapped so consecutive
                            // triangles keep the same winding; for a 3-vertex strip only primIndex
                            // 2 runs, unswapped.
                            if (primIndex % 2 == 1)
                            {
                                sLine = "f " + (originalPartMesh.Vertex2PositionMap[v0] + 1).ToString() + " " + (originalPartMesh.Vertex2PositionMap[v2] + 1).ToString() + " " + (originalPartMesh.Vertex2PositionMap[v1] + 1).ToString();
                            }
                            else
                            {
                                sLine = "f " + (originalPartMesh.Vertex2PositionMap[v0] + 1).ToString() + " " + (originalPartMesh.Vertex2PositionMap[v1] + 1).ToString() + " " + (originalPartMesh.Vertex2PositionMap[v2] + 1).ToString();
                            }
                            bySLine = Encoding.UTF8.GetBytes(sLine + "\n");
                            fs.Write(bySLine, 0, bySLine.Length);
                            v0++;
                            v1++;
                        }

                    }
                }
                fs.Close();
            }
        }

        /// <summary>
        /// Writes nothing unless there are at least two groups. File names are zero-padded to the
        /// digit count of the group total, e.g. 120 groups and groupI 7 give "007.obj". The
        /// directory is created when absent.
        /// </summary>
        private void writeGroupToChildFile(string objChildPathDirectory, int groupI, ObjGroup group, PartMesh originalPartMesh)
        {
            if (groupList.Count > 1)
            {

                int padLength = groupList.Count.ToString().Length - groupI.ToString().Length;
                string pad = "";
                for (int i = 0; i < padLength; i++)
                {
                    pad = pad + "0";
                }
                string fileNum = pad + groupI.ToString() + ".obj";
                if (Directory.Exists(objChildPathDirectory))
                {
                    var childDir = new DirectoryInfo(objChildPathDirectory);
                }
                else
                {
                    Directory.CreateDirectory(objChildPathDirectory);
                }

                ObjReader.WriteGroupToFile(System.IO.Path.Combine(objChildPathDirectory, fileNum), originalPartMesh, group);
            }
        }

        /// <summary>
        /// Runs after all lines are read. For each group it keeps an unwelded copy, optionally
        /// welds vertices, then either heals the mesh or splits it into faces by break angle. It
        /// finally attaches the result to the group's part with its bounding box and visual
        /// signatures.
        /// </summary>
        private void SetPartMeshes()
        {
            if (isPendingPartMesh && currentGroup != null)
            {
                BuildPendingPartMeshFromFaceVerts(currentGroup);
                isPendingPartMesh = false;
            }
            // All parts share one set of controls and one process key made from them.
            MeshControls controls = new MeshControls();
            controls.MeshGeneration = EMeshGeneration.SAVED_MESH;
            string processKey = controls.MakeProcessKey(10000000000.0);

            // convert mm to meters
            double weldVerticesThreshold = -1.0f;
            // A threshold of zero or less leaves the -1 sentinel, so welding is skipped.
            if (objOptions.weldVerticesThresholdInMm > 0.0)
            {
                weldVerticesThreshold = objOptions.weldVerticesThresholdInMm * (1e-3);
            }

            for (int groupI = 0; groupI < groupList.Count; groupI++)
            {
                var group = groupList[groupI];
                bool triangulationSucceeded = true;
                
                // A group with no faces gets an empty mesh, so the part still receives a mesh and
                // a bounding box.
                if (group.mesh == null)
                    group.mesh = new PartMesh();

                // The unwelded copy is the fallback input when healing throws, and the data
                // written to child dump files.
                PartMesh originalPartMesh = group.mesh.Copy();

                if (weldVerticesThreshold > 0.0)
                {
                    group.mesh = group.mesh.WeldVertices(weldVerticesThreshold);
                }

                var weldedMesh = group.mesh;

                // When healing succeeds, group.mesh itself is healed, because weldedMesh refers to
                // the same object.
                if (objOptions.bodyHealingOption.Equals(true) && weldedMesh != null)
                {
                    try
                    {
                        bool autoCompute = true;
                        string groupNameToDebug = "";
                        bool addDebugSkip = false;
                        // With addDebugSkip false this dump never runs; the dump in the catch
                        // block below is the one that can run.
                        if (debugHealing && addDebugSkip && group.name.Equals(groupNameToDebug, StringComparison.InvariantCulture))
                        {
                            writeGroupToChildFile(objChildPathDirectory, groupI, group, originalPartMesh);
                        }
                        // triangulationSucceeded is passed by reference so healing can report a
                        // partial failure; it is later stored with the mesh.
                        weldedMesh.HealMesh(
                            objOptions.fillRemainingLoops,
                            autoCompute,
                            objOptions.generateFaceColors,
                            objOptions.faceBreakAngleInDegrees,
                            ref triangulationSucceeded);
                    }
                    catch (Exception ex)
                    {
                        logger.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "WARNING: Triangulation Failed: " + ex.Message
                            + " -- disabled Body Healing option for this group: " + groupI.ToString()
                            + " group/part name: " + group.name);
                        
                        // Fallback: rebuild faces from the unwelded copy by break angle and smooth
                        // normals, marking the result as a face mesh so the part still gets
                        // geometry.
                        var faceMeshBuilder = new FaceFeature.FaceMesh(originalPartMesh, objOptions.faceBreakAngleInDegrees);
                        group.mesh = faceMeshBuilder.BuildFaceMesh();
                        group.mesh = ShareFaceNormals(group.mesh);
                        group.mesh.PartMeshType = PartMeshType.FACE_MESH;

                        if (debugHealing && !String.IsNullOrEmpty(objChildPathDirectory))
                        {
                            writeGroupToChildFile(objChildPathDirectory, groupI, group, originalPartMesh);
                        }
                    }
                }
                else if (objOptions.faceBreakAngleInDegrees > 0.0)
                {
                    FaceFeature.FaceMesh faceMeshBuilder = new FaceFeature.FaceMesh(group.mesh, objOptions.faceBreakAngleInDegrees);
                    group.mesh = faceMeshBuilder.BuildFaceMesh();
                    group.mesh = ShareFaceNormals(group.mesh);
                }

                group.cadPart.SetMesh(processKey, group.mesh, controls, 0, triangulationSucceeded);
                group.cadPart.BBox = group.mesh.GetBBox();

                group.cadPart.BuildVizSignatures();
            }
        }

        /// <summary>
        /// Works on a copy. Within each face, every normal used by a vertex is replaced by the
        /// normalized sum of the normals of all that face's vertices sharing the same position.
        /// Vertices at the same position in different faces keep separate normals, which keeps
        /// edges sharp. Example: three corners at one position with normals (0,0,1), (0,0,1) and
        /// (1,0,0) sum to (1,0,2), so each becomes about (0.447,0,0.894).
        /// </summary>
        public static PartMesh ShareFaceNormals(PartMesh faceMesh)
        {
            PartMesh copyedMesh = faceMesh.Copy();
            foreach (var triStripFace in copyedMesh.TriStripFaceList)
            {
                Dictionary<int, List<int>> map = new Dictionary<int, List<int>>();
                foreach (var strip in triStripFace.StripData)
                {
                    foreach (var vertIndex in strip.vertexList)
                    {
                        var posIndex = copyedMesh.Vertex2PositionMap[vertIndex];
                        if (!map.ContainsKey(posIndex))
                        {
                            map.Add(posIndex, new List<int>());
                        }
                        map[posIndex].Add(vertIndex);
                    }
                }

                // Accumulates the unnormalized sum per position index; a normal shared by several
                // corners is added once per corner.
                Dictionary<int, Coords3f> normalMap = new Dictionary<int, Coords3f>();
                foreach (var strip in triStripFace.StripData)
                {
                    foreach (var vertIndex in strip.vertexList)
                    {
                        int posIndex = copyedMesh.Vertex2PositionMap[vertIndex];
                        var normalIndex = copyedMesh.Vertex2NormalMap[vertIndex];
                        var normal = copyedMesh.NormalList[normalIndex];
                        if (!normalMap.ContainsKey(posIndex))
                        {
                            normalMap.Add(posIndex, new Coords3f());
                        }
                        normalMap[posIndex] = Vector3f.Plus(normalMap[posIndex], normal);
                    }
                }
                foreach (var strip in triStripFace.StripData)
                {
                    foreach (var vertIndex in strip.vertexList)
                    {
                        int posIndex = copyedMesh.Vertex2PositionMap[vertIndex];
                        var normalIndex = copyedMesh.Vertex2NormalMap[vertIndex];
                        // Several corners may write the same normal slot; they all write the same
                        // value for a given position.
                        copyedMesh.NormalList[normalIndex] =
                            Vector3f.Normalize(normalMap[posIndex]);
                    }
                }

            }
            // Called after the normals are smoothed, on the modified copy.
            copyedMesh.MergeFaceIndices();
            return copyedMesh;
        }
        /// <summary>
        /// Dispatches one OBJ line by its prefix. Vertex and group lines first flush the current
        /// group's pending corners, so faces listed before a new vertex block are built against the
        /// vertices read so far. Lines with no matching prefix, such as vn, vt, comments or blanks,
        /// are ignored.
        /// </summary>
        private void ReadData(string readLine)
        {
            if (readLine.StartsWith("v ", StringComparison.InvariantCulture) || readLine.StartsWith("v\t", StringComparison.InvariantCulture))
            {
                if (isPendingPartMesh)
                {
                    if (currentGroup != null)
                    {
                        BuildPendingPartMeshFromFaceVerts(currentGroup);
                        isPendingPartMesh = false;
                    }
                }
                var v = Coords3fFromVertex(readLine);
                vertexList.Add(v);
                return;
            }

            // Matches any line starting with "g"; the name is taken from the third character
            // onward.
            if (readLine.StartsWith("g", StringComparison.InvariantCulture))
            {
                string objGroupName = readLine.Substring(2);
                if (currentGroup != null)
                {
                    if (isPendingPartMesh)
                    {
                        BuildPendingPartMeshFromFaceVerts(currentGroup);
                        isPendingPartMesh = false;
                    }
                    else
                    {
                        // Warns only when a group ends with no faces built; the empty group is
                        // still kept and gets an empty mesh later.
                        if (currentGroup.mesh == null || currentGroup.mesh.FaceCount <= 0)
                        {
                            logger.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Empty group/part: " + currentGroup.name + " encountered during ReadFile");
                        }
                    }
                    currentGroup = null;
                }
                currentGroup = CreateNewGroup(objGroupName);
                groupList.Add(currentGroup);
                return;
            }

            if (readLine.StartsWith("usemtl", StringComparison.InvariantCulture))
            {
                AddColorToGroup(currentGroup, readLine);
                return;
            }

            if (readLine.StartsWith("f", StringComparison.InvariantCulture))
            {
                // Faces before any group line go into a group named "default", created on first
                // use.
                if (currentGroup == null)
                {
                    currentGroup = CreateNewGroup("default");
                    groupList.Add(currentGroup);
                }
                AddFaceToGroup(currentGroup, readLine);

                return;
            }
            
            if (readLine.StartsWith("mtllib ", StringComparison.InvariantCulture))
            {
                string materialFileName = readLine.Substring(7);
                // A material file failure is only logged; reading continues, and later usemtl
                // lines naming its materials go through AddColorToGroup's other checks.
                IOutputArgs materialFileExists = ReadMaterialFile (materialFileName);
                if (!materialFileExists.Success)
                {
                    logger.Log(Microsoft.Extensions.Logging.LogLevel.Error, "Cannot read material file. " + materialFileExists.ErrorMessage); 
                }
            }
        }

        /// <summary>
        /// Keeps only the vertex index before the first '/' of each corner and converts it to
        /// zero-based. For example, "f 1/2/3 4/5/6 7/8/9 10//1" gives [0,3,6,9], which is fanned
        /// into two triangles and queued.
        /// </summary>
        void AddFaceToGroup(ObjGroup currentGroup, string readLine)
        {
            if (!readLine.StartsWith("f", StringComparison.InvariantCulture))
                throw new ArgumentException("AddFaceToGroup " + readLine);
            
            var re = readLine.Substring(2).Trim().TrimEnd().Split(split, StringSplitOptions.RemoveEmptyEntries);
            List<int> vertIndices = new List<int>(3);
            foreach (string s in re)
            {
                vertIndices.Add(Convert.ToInt32(s.Split('/')[0], CultureInfo.InvariantCulture) - 1);
            }
            List<List<int>> triVertIndices = FanToTriangles(vertIndices);
            foreach (var verts in triVertIndices)
            {
                AddPolygonToPendingFaceVerts(currentGroup, verts);
            }

        }

        /// <summary>
        /// Returns int.MaxValue for an empty list.
        /// </summary>
        static int SmallestVertIndex(List<int> vertIndices)
        {
            int smallest = int.MaxValue;
            foreach (var i in vertIndices)
            {
                if (smallest > i)
                {
                    smallest = i;
                }
            }
            return smallest;
        }

        /// <summary>
        /// Fans a polygon from its first corner into Count-2 triangles: [a,b,c,d] gives [a,b,c] and
        /// [a,c,d]. Fewer than three indices give an empty list.
        /// </summary>
        static List<List<int>> FanToTriangles(List<int> indices)
        {
            List<List<int>> triVertIndices = new List<List<int>>();
            for (int i = 1; i < (indices.Count - 1); i++)
            {
                triVertIndices.Add(new List<int>{ indices[0], indices[i], indices[i + 1] });
            }
            return triVertIndices;
        }

        /// <summary>
        /// Cosine of the angle at corner index between the edges to the next two corners. A
        /// zero-length edge divides by zero and yields NaN.
        /// </summary>
        float CalculateCos(List<int> vertIndices, int index)
        {
            Coords3f v1 = Vector3f.Minus(vertexList[vertIndices[1 + index]], vertexList[vertIndices[index + 0]]);
            Coords3f v2 = Vector3f.Minus(vertexList[vertIndices[2 + index]], vertexList[vertIndices[index + 0]]);

            return Vector3f.Dot(v1, v2) / (Vector3f.Length(v1) * Vector3f.Length(v2));
        }

        /// <summary>
        /// For each run of three consecutive corners, it picks the one whose angle is closest to 90
        /// degrees, i.e. smallest |cos|, and returns its normalized cross product. The normal is
        /// negated for odd starting corners. With the triangles from FanToTriangles there is one
        /// run, so the result is the triangle's normal; a degenerate triangle gives NaN, fails the
        /// comparison and leaves the zero vector.
        /// </summary>
        Coords3f FindNormal(List<int> vertIndices)
        {
            Coords3f retVal = new Coords3f(0.0f, 0.0f, 0.0f);
            float maxCos = 1.001f;
            int side = 0;
            for (int index = 0; index < (vertIndices.Count - 2); index++)
            {

                Coords3f v1 = Vector3f.Minus(vertexList[vertIndices[index + 1]], vertexList[vertIndices[index + 0]]);
                Coords3f v2 = Vector3f.Minus(vertexList[vertIndices[index + 2]], vertexList[vertIndices[index + 0]]);

                float cos = CalculateCos(vertIndices, index);

                if (Math.Abs(cos) < Math.Abs(maxCos))
                {
                    retVal = Vector3f.Normalize(Vector3f.Cross(v1, v2));
                    if (side % 2 == 1)
                        retVal = Vector3f.Scale(retVal, -1.0f);
                    maxCos = cos;
                }
                side += 1;
            }
            return retVal;
        }

        /// <summary>
        /// The first polygon of a group creates its mesh with one colored face. The color is copied
        /// at that moment, so a usemtl after the group's first face does not change it.
        /// faceVertList is cleared only when a group has no mesh yet, so a group interrupted by
        /// vertex lines is rebuilt from all its triangles each time.
        /// </summary>
        void AddPolygonToPendingFaceVerts(ObjGroup group, List<int> vertIndices)
        {
            if (!isPendingPartMesh && group.mesh == null)
            {
                faceVertList.Clear();
            }
            if (group.mesh == null)
            {
                group.mesh = new PartMesh();
                group.mesh.PartMeshType = PartMeshType.FACE_MESH;
                var face = new TriStripFace();
                face.FacePid = currentFacePid++;
                face.HasColorAttribute = true;
                face.Color = new Color4f(group.color.R, group.color.G, group.color.B, group.color.A);
                group.mesh.AddFace(face);
            }
            isPendingPartMesh = true;
            faceVertList.Add(vertIndices);
        }

        /// <summary>
        /// Rebuilds the group's only face from scratch. Positions are stored relative to the
        /// smallest referenced vertex index, with the list padded so every referenced index fits.
        /// Each triangle corner gets its own vertex and its own copy of the triangle's normal, and
        /// each triangle becomes one 3-vertex strip. Example: triangles [10,11,12] and [11,12,13]
        /// give positions 0..3 and vertices 0..5, with vertex 3 mapped to position 1.
        /// </summary>
        void BuildPendingPartMeshFromFaceVerts(ObjGroup group)
        {
            group.mesh.PositionList.Clear();
            group.mesh.Vertex2PositionMap.Clear();
            group.mesh.NormalList.Clear();
            group.mesh.Vertex2NormalMap.Clear();
            group.mesh.TriStripFaceList.First().StripData.Clear();
            int smallestPositionIndex = FindSmallestFaceVert();
            int faceVertIndex = 0;
            foreach (var vertIndices in faceVertList)
            {
                var strip = new TriStrip();
                var normal = FindNormal(vertIndices);
                foreach (var vertIndex in vertIndices)
                {
                    var position = vertIndex - smallestPositionIndex;
                    while (position >= group.mesh.PositionList.Count)
                    {
                        group.mesh.PositionList.Add(new Coords3f());
                    }
                    var v = vertexList[vertIndex];
                    group.mesh.PositionList[position] = v;
                    group.mesh.Vertex2PositionMap.Add(position);
                    strip.vertexList.Add(faceVertIndex);
                    group.mesh.NormalList.Add(normal);
                    group.mesh.Vertex2NormalMap.Add(faceVertIndex);
                    faceVertIndex++;
                }
                group.mesh.TriStripFaceList.First().StripData.Add(strip);
            }
        }

        /// <summary>
        /// Smallest vertex index over all pending triangles, or int.MaxValue when none are pending.
        /// </summary>
        int FindSmallestFaceVert()
        {
            int smallestPositionIndex = int.MaxValue;
            foreach(var vertIndices in faceVertList)
            {
                int position = SmallestVertIndex(vertIndices);
                if (smallestPositionIndex > position)
                {
                    smallestPositionIndex = position;
                }
            }
            return smallestPositionIndex;
        }

        /// <summary>
        /// A name found among the loaded materials takes that material's diffuse color, including
        /// its alpha. Otherwise a name of the form "Color:R:G:B[:A]" is read as 0–255 integers,
        /// with any alpha token ignored, e.g. "usemtl Color:255:128:0:255" gives (1.0, about 0.502,
        /// 0). Any other name throws, which aborts ReadFile.
        /// </summary>
        void AddColorToGroup(ObjGroup currentGroup, string readLine)
        {
            if (!readLine.StartsWith("usemtl ", StringComparison.InvariantCulture))
                throw new ArgumentException("usemtl");
            string materialName = readLine.Substring(7);
            ObjMaterial objMaterial;
            if (materialDictionary.TryGetValue(materialName, out objMaterial))
            {
                if (currentGroup != null)
                    currentGroup.color = objMaterial.diffuseColor;
                return;
            }

            if (materialName.StartsWith("Color:", StringComparison.InvariantCulture))
            {
                string[] tok = readLine.Substring(7).Substring(6).Split(':');
                Color4f c = new Color4f(Convert.ToInt32(tok[0]) / 255.0f, Convert.ToInt32(tok[1]) / 255.0f, Convert.ToInt32(tok[2]) / 255.0f);
                if (currentGroup != null)
                    currentGroup.color = c;
                return;
            }
            else
                throw new ArgumentException("Unrecognized color/material: " + readLine);
        }

        /// <summary>
        /// Each group gets a new CAD part and an instance of it, named after the group, under the
        /// top-level assembly; duplicate group names make separate parts.
        /// </summary>
        ObjGroup CreateNewGroup(string groupName)
        {
            ObjGroup g = new ObjGroup();
            g.name = groupName;
            g.cadPart = cadDocument.GetProduct().CreateCadPart();
            g.cadPart.Name = g.name;
            g.cadPart.ResetPublishedName(string.Copy(g.name));
            g.cadPart.ActionId = importActionId;
            var instance = cadDocument.GetProduct().CreateCadInstance();
            instance.ReferencedEntity = g.cadPart;
            instance.Name = g.name;
            instance.ResetPublishedName(string.Copy(g.name));
            instance.SetTransform(new Matrix4x4());
            instance.ActionId = importActionId;
            topLevelAssembly.AddInstance(instance);
            return g;
        }

        /// <summary>
        /// Requires exactly four tokens, so a fourth coordinate, trailing whitespace or repeated
        /// separators make it throw. The values are parsed with the invariant culture and scaled by
        /// objFileUnitsToMeters.
        /// </summary>
        public Coords3f Coords3fFromVertex(string inString)
        {
            string[] valueList = inString.Split(split);
            if (valueList.Length != 4 || valueList[0] != "v")
            {
                throw new ArgumentException("Expected 'v' and 3 floats was: " + inString);
            }
            Coords3f c;
            c.x = (float)Convert.ToDouble(valueList[1], CultureInfo.InvariantCulture);
            c.y = (float)Convert.ToDouble(valueList[2], CultureInfo.InvariantCulture);
            c.z = (float)Convert.ToDouble(valueList[3], CultureInfo.InvariantCulture);
            c = Vector3f.Scale(c, objFileUnitsToMeters);
            return c;
        }
    }

    /// <summary>
    /// Per-group state: its color from usemtl, its mesh, built lazily from faces, and the CAD part
    /// created with it.
    /// </summary>
    public class ObjGroup
    {
        public string name;
        public Color4f color;
        public PartMesh mesh;
        public ICadPart cadPart;
    }

    /// <summary>
    /// Material from an mtl file; diffuseColor's alpha mirrors transparency once a d line is read.
    /// </summary>
    public class ObjMaterial
    {
        public string name;
        public Color4f diffuseColor;
        public float transparency;
    }
}
