/*
 * Writes CAD occurrences as Wavefront OBJ geometry with a companion MTL material library, both
 * created by the constructor from one base path. AppendComponent walks the occurrence tree
 * depth-first. GDT and supplemental-geometry children of a node are written first; then assemblies
 * recurse through their nodes and parts emit their mesh. Each mesh or primitive set writes its own
 * positions and normals just before the elements that use them, so those elements refer back with
 * negative, relative OBJ indices. Materials are created lazily, one per color key, and reused by
 * later elements of that color. Dispose must run so that the buffered text of both writers reaches
 * the files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Component.Cad.Implementation.Formats
{
    public class ObjExport : IDisposable
    {
        private readonly FileStream objStream;
        private readonly FileStream mtlStream;
        private readonly StreamWriter objWriter;
        private readonly StreamWriter mtlWriter;
        private readonly string filePath;
        /// <summary>
        /// Counter behind material names. It is post-incremented, so the first new color becomes
        /// mtl0, the next mtl1, and so on.
        /// </summary>
        private int materialCount;
        /// <summary>
        /// Maps each color already written to the MTL file to its material name, so a repeated
        /// color reuses one material; the lookup relies on Color4f's own equality.
        /// </summary>
        private Dictionary<Color4f, string> colorToMaterialMap = new Dictionary<Color4f, string>();

        /// <summary>
        /// filePath is a base name without extension: "out/model" creates or truncates
        /// out/model.obj and out/model.mtl, and the header is written at once so the mtllib line
        /// precedes all geometry.
        /// </summary>
        public ObjExport(string filePath)
        {
            this.filePath = filePath;
            objStream = File.Create(filePath + ".obj");
            mtlStream = File.Create(filePath + ".mtl");
            objWriter = new StreamWriter(objStream);
            mtlWriter = new StreamWriter(mtlStream);
            AppendHeader();
        }

        private void AppendHeader()
        {
            string appSignature = "# Selmevex " + ApplicationInfo.AppVersionText;
            objWriter.WriteLine(appSignature);
            mtlWriter.WriteLine(appSignature);
            // mtllib names the MTL file relative to the OBJ, so only the text after the last '/'
            // or '\' is kept: "out/model" gives "mtllib model.mtl".
            objWriter.WriteLine($"mtllib {filePath.Split(new[] { '/', '\\' }).Last()}.mtl");
        }

        /// <summary>
        /// GDT and supplemental-geometry children of this occurrence are emitted before its own
        /// geometry; child nodes of other entity types are passed over in this loop.
        /// </summary>
        public void AppendComponent(ICadComponentOccurrence componentOccurrence)
        {
            foreach (var childNode in componentOccurrence.ChildNodes)
            {
                if (childNode.TypeOfEntity == EEntityType.GdtOccurrence)
                {
                    AppendGdt(childNode as ICadGdtOccurrence);
                }

                if (childNode.TypeOfEntity == EEntityType.CsgOccurrence)
                {
                    AppendSupplementalGeometry(childNode as ICadSupplementalGeometryOccurrence);
                }
            }

            // Assemblies recurse through AppendAssembly, which calls back into AppendComponent for
            // each node. An occurrence that is neither assembly nor part writes only its GDT and
            // supplemental children.
            if (componentOccurrence is ICadAssemblyOccurrence assemblyOccurrence)
            {
                AppendAssembly(assemblyOccurrence);
            }
            else if (componentOccurrence is ICadPartOccurrence partOccurrence)
            {
                AppendPart(partOccurrence);
            }
        }

        public void AppendAssembly(ICadAssemblyOccurrence assemblyOccurrence)
        {
            foreach (var childNode in assemblyOccurrence.Nodes)
            {
                AppendComponent(childNode);
            }
        }

        public void AppendPart(ICadPartOccurrence partOccurrence)
        {
            objWriter.WriteLine("o " + partOccurrence.Name);
            // An override color wins over the part's default color, and the flag passed on makes
            // AppendMesh use that color for every face, even faces with their own color.
            Color4f color = partOccurrence.OverrideColor ?? partOccurrence.ReferencedPart.DefaultColor;
            AppendMesh(partOccurrence.GetMesh(), partOccurrence.GetFullyResolvedTransform(), color,
                partOccurrence.OverrideColor != null);
        }

        /// <summary>
        /// A null transform falls back to a new Matrix4x4 and a null color to Color4f.DefaultColor.
        /// Output order is positions, normals, edges, then faces, because the relative indices
        /// below count back from the last position and normal written.
        /// </summary>
        public void AppendMesh(PartMesh mesh, Matrix4x4 transform = null, Color4f baseColor = null,
            bool overrideColor = false)
        {
            transform = transform ?? new Matrix4x4();
            baseColor = baseColor ?? Color4f.DefaultColor;

            //position
            foreach (Coords3f pos in mesh.PositionList)
            {
                // Positions are moved into the resolved frame before writing. InvariantCulture
                // keeps '.' as the decimal separator whatever the machine locale.
                transform.TransformPosition(pos.x, pos.y, pos.z, out double posX, out double posY,
                    out double posZ);
                objWriter.WriteLine(FormattableString.Invariant($"v {posX} {posY} {posZ}"));
            }

            //normal
            foreach (Coords3f normal in mesh.NormalList)
            {
                // Normals go through the matrix's separate TransformNormal call and keep
                // NormalList order, so Vertex2NormalMap indices still line up after writing.
                transform.TransformNormal(normal.x, normal.y, normal.z, out double normalX, out double normalY,
                    out double normalZ);
                objWriter.WriteLine(FormattableString.Invariant($"vn {normalX} {normalY} {normalZ}"));
            }

            //edge lines
            objWriter.WriteLine($"usemtl {GetOrAppendMaterialKey(Color4f.Black)}");

            // All edges share the black material chosen just above. Indices are relative: with 4
            // positions just written, position 0 becomes -4 and position 3 becomes -1, the last
            // vertex written.
            foreach (EdgeCurve edge in mesh.EdgeList)
            {
                objWriter.WriteLine("l " + string.Join(" ",
                    edge.EdgePositionIndices.Select(i => (-mesh.PositionList.Count + i).ToString())));
            }

            //face
            foreach (TriStripFace faceStripList in mesh.TriStripFaceList)
            {
                // Each face opens smoothing group 1 and picks its material: the base color when
                // overridden or when the face has no color attribute, otherwise the face's own
                // color.
                objWriter.WriteLine("s 1");
                if (overrideColor || !faceStripList.HasColorAttribute)
                {
                    objWriter.WriteLine($"usemtl {GetOrAppendMaterialKey(baseColor)}");
                }
                else
                {
                    objWriter.WriteLine($"usemtl {GetOrAppendMaterialKey(faceStripList.Color)}");
                }

                foreach (TriStrip strip in faceStripList.StripData)
                {
                    // A strip of n vertices yields n-2 triangles; a strip with fewer than 3
                    // vertices writes nothing.
                    for (int i = 0; i + 2 < strip.vertexList.Count; i++)
                    {
                        // Strip entries are vertex ids that map separately to a position index and
                        // a normal index, each made relative to this mesh's freshly written lists.
                        int positionIndex0 =
                            -mesh.PositionList.Count + mesh.Vertex2PositionMap[strip.vertexList[i]];
                        int positionIndex1 =
                            -mesh.PositionList.Count + mesh.Vertex2PositionMap[strip.vertexList[i + 1]];
                        int positionIndex2 =
                            -mesh.PositionList.Count + mesh.Vertex2PositionMap[strip.vertexList[i + 2]];
                        int normalIndex0 = -mesh.NormalList.Count + mesh.Vertex2NormalMap[strip.vertexList[i]];
                        int normalIndex1 = -mesh.NormalList.Count + mesh.Vertex2NormalMap[strip.vertexList[i + 1]];
                        int normalIndex2 = -mesh.NormalList.Count + mesh.Vertex2NormalMap[strip.vertexList[i + 2]];

                        // Consecutive strip triangles alternate winding, so odd steps swap their
                        // last two corners to keep all faces facing one way: strip 0,1,2,3 yields
                        // faces 0 1 2 and then 1 3 2.
                        if (i % 2 == 0)
                        {
                            objWriter.WriteLine(
                                $"f {positionIndex0}//{normalIndex0} {positionIndex1}//{normalIndex1} {positionIndex2}//{normalIndex2}");
                        }
                        else
                        {
                            objWriter.WriteLine(
                                $"f {positionIndex0}//{normalIndex0} {positionIndex2}//{normalIndex2} {positionIndex1}//{normalIndex1}");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The annotation geometry is placed with the parent occurrence's fully resolved transform.
        /// </summary>
        public void AppendGdt(ICadGdtOccurrence gdt)
        {
            objWriter.WriteLine("o " + gdt.Gdt.PublishedName);
            AppendPrimitives(gdt.Gdt.VisualRepresentation, gdt.Parent.GetFullyResolvedTransform());
        }

        private void AppendSupplementalGeometry(ICadSupplementalGeometryOccurrence sg)
        {
            objWriter.WriteLine("o " + sg.SupplementalGeometry.PublishedName);
            AppendPrimitives(sg.SupplementalGeometry.VisualRepresentation, sg.Parent.GetFullyResolvedTransform());
        }

        /// <summary>
        /// Writes vertices and normals, then for each group a smoothing group, a material from the
        /// group color, and line or face elements built from the group's index lists. Offsets count
        /// back from primitives.VertexCount.
        /// </summary>
        public void AppendPrimitives(Selmevex.Core.Framework.Primitives.Primitives primitives, Matrix4x4 transform = null)
        {
            transform = transform ?? new Matrix4x4();

            //position
            foreach (ImmutablePrimitiveCoord vertex in primitives.Vertices)
            {
                transform.TransformPosition(vertex.X, vertex.Y, vertex.Z, out double posX, out double posY,
                    out double posZ);
                objWriter.WriteLine(FormattableString.Invariant($"v {posX} {posY} {posZ}"));
            }

            //normal
            foreach (ImmutablePrimitiveCoord normal in primitives.Normals)
            {
                transform.TransformNormal(normal.X, normal.Y, normal.Z, out double normalX, out double normalY,
                    out double normalZ);
                objWriter.WriteLine(FormattableString.Invariant($"vn {normalX} {normalY} {normalZ}"));
            }

            //primitives
            foreach (PrimitiveGroup primitiveGroup in primitives.PrimitiveGroups)
            {
                objWriter.WriteLine("s 1");
                objWriter.WriteLine($"usemtl {GetOrAppendMaterialKey(primitiveGroup.Color)}");

                switch (primitiveGroup.GroupPrimitiveType)
                {
                    case PrimitiveType.POLYLINE:
                    case PrimitiveType.POINT:
                        // Polylines and points each turn one whole index list into a single 'l'
                        // element, so a point list is written as a line through its points.
                        foreach (IList<int> vertexIndex in primitiveGroup.VertexIndexData)
                        {
                            objWriter.WriteLine("l " + string.Join(" ",
                                vertexIndex.Select(i => (-primitives.VertexCount + i).ToString())));
                        }
                        break;
                    case PrimitiveType.SET_OF_LINES:
                        foreach (IList<int> vertexIndex in primitiveGroup.VertexIndexData)
                        {
                            // Indices are read in pairs, and each pair is a separate segment:
                            // 0,1,2,3 gives l 0 1 and l 2 3 before offsetting.
                            for (int i = 0; i < vertexIndex.Count; i += 2)
                            {
                                int vertexIndex0 = -primitives.VertexCount + vertexIndex[i];
                                int vertexIndex1 = -primitives.VertexCount + vertexIndex[i + 1];
                                objWriter.WriteLine($"l {vertexIndex0} {vertexIndex1}");
                            }
                        }
                        break;
                    case PrimitiveType.TRIANGLES_STRIP:
                        foreach (IList<int> vertexIndex in primitiveGroup.VertexIndexData)
                        {
                            for (int i = 0; i + 2 < vertexIndex.Count; i++)
                            {
                                int vertexIndex0 = -primitives.VertexCount + vertexIndex[i];
                                // i % 2 swaps the last two corners on odd steps, as in AppendMesh:
                                // i = 0 gives corners 0,1,2 and i = 1 gives 1,3,2.
                                int vertexIndex1 = -primitives.VertexCount + vertexIndex[i + 1 + i % 2];
                                int vertexIndex2 = -primitives.VertexCount + vertexIndex[i + 2 - i % 2];
                                objWriter.WriteLine($"f {vertexIndex0} {vertexIndex1} {vertexIndex2}");
                            }
                        }
                        break;
                    case PrimitiveType.TRIANGLES:
                        foreach (IList<int> vertexIndex in primitiveGroup.VertexIndexData)
                        {
                            // Plain triangle lists are read in consecutive triples.
                            for (int i = 0; i < vertexIndex.Count; i += 3)
                            {
                                int vertexIndex0 = -primitives.VertexCount + vertexIndex[i];
                                int vertexIndex1 = -primitives.VertexCount + vertexIndex[i + 1];
                                int vertexIndex2 = -primitives.VertexCount + vertexIndex[i + 2];
                                objWriter.WriteLine($"f {vertexIndex0} {vertexIndex1} {vertexIndex2}");
                            }
                        }
                        break;
                    // Other primitive types emit no elements, though the group's smoothing and
                    // usemtl lines are already written.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the material name for a color. On first use it appends an MTL entry with white
        /// ambient, the color as diffuse, no specular, and alpha as dissolve (opacity).
        /// </summary>
        private string GetOrAppendMaterialKey(Color4f color)
        {
            if (!colorToMaterialMap.TryGetValue(color, out string materialKey))
            {
                materialKey = "mtl" + materialCount++;
                colorToMaterialMap.Add(color, materialKey);

                mtlWriter.WriteLine("newmtl " + materialKey);
                mtlWriter.WriteLine("Ka 1 1 1");
                mtlWriter.WriteLine(FormattableString.Invariant($"Kd {color.R} {color.G} {color.B}"));
                mtlWriter.WriteLine("Ks 0 0 0");
                mtlWriter.WriteLine(FormattableString.Invariant($"d {color.A}"));
            }

            return materialKey;
        }

        /// <summary>
        /// Writers are disposed before their streams so that buffered text is flushed first.
        /// </summary>
        public void Dispose()
        {
            objWriter?.Dispose();
            mtlWriter?.Dispose();
            objStream?.Dispose();
            mtlStream?.Dispose();
        }
    }
}
