/*
 * Adds corrections for STEP files whose header description reads "CATIA V6 STEP". PreReadCadFile
 * checks the header and parses the file into STEPData only for that source, and the camera and
 * annotation methods later query it. Annotation fixing pairs each GDT annotation of a named view
 * with a same-named draughting callout on the annotation plane named after that view. It then
 * rotates the annotation's vertices into the view's orientation and shifts them by the callout's
 * scaled placement center. View positions come from the camera whose name and axes match the
 * requested view.
 */
namespace Selmevex.Core.Component.Cad.Prc
{
	using Selmevex.Core.Framework.Documents;
	using Selmevex.Core.Framework.Primitives;
	using Selmevex.Core.Framework.Utility;
	using Selmevex.Core.Framework.Utility.Math;
	using STEPStepper;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.CompilerServices;
	using STEPEntity = STEPStepper.STEPEntity;
	using System.Text.RegularExpressions;
    using Selmevex.Core.Framework.Primitives.Mesh;
    using System.Linq;

    public class STEPPrcModel : CPrcModel
	{
        /// <summary>
        /// Header description text, cached after the first successful match; it stays null when the
        /// header has none, so the header is re-read on each check.
        /// </summary>
        protected string STEPSource;

        protected STEPFile STEPData;

        public STEPPrcModel()
        {
            this.STEPSource = null;
        }

        /// <summary>
        /// Always reports success. STEPData stays null unless the header identifies the source, and
        /// the annotation and camera methods dereference it.
        /// </summary>
        public override IOutputArgs PreReadCadFile()
		{
			if (this.fileIs3DXSTEP())
			{
				this.STEPData = new STEPFile(this.topLevelFileName);
			}

			IOutputArgs coreOutputArgs = new CoreOutputArgs();
			coreOutputArgs.Success = true;
			return coreOutputArgs;
		}

		protected override bool fileIs3DXSTEP()
		{
			if (this.STEPSource == null)
			{
				// Captures the first quoted string after FILE_DESCRIPTION((, ignoring case.
				// Example: FILE_DESCRIPTION(('CATIA V6 STEP'),'2;1') captures "CATIA V6 STEP". The
				// comparison below is exact and case-sensitive.
				MatchCollection matchCollection = new Regex("FILE_DESCRIPTION\\s*\\(\\s*\\(\\s*\\'(.*?)\\'", RegexOptions.IgnoreCase).Matches(this.fetchSTEPHeader());
				if (matchCollection.Count > 0 && matchCollection[0].Groups.Count > 0)
				{
					GroupCollection groups = matchCollection[0].Groups;
					this.STEPSource = groups[1].Value;
				}
			}
			bool result = this.STEPSource == "CATIA V6 STEP";
			return result;
		}

		/// <summary>
		/// Lines from the one holding "HEADER;" through the one holding "ENDSEC;" are joined
		/// without separators, so a FILE_DESCRIPTION split across lines still forms one matchable
		/// run. A file with no "HEADER;" yields an empty string.
		/// </summary>
		protected string fetchSTEPHeader()
		{
			StreamReader streamReader = new StreamReader(this.topLevelFileName);
			string line;
			do
			{
				line = streamReader.ReadLine();
			}
			while (line != null && !line.Contains("HEADER;"));
			string header = line ?? string.Empty;
			if (line != null)
			{
				do
				{
					line = streamReader.ReadLine();
					header += line;
				}
				while (line != null && !line.Contains("ENDSEC;"));
			}
			streamReader.Close();
			return header;
		}

		/// <summary>
		/// Returns callouts in the same order as the annotations, one distinct callout per
		/// annotation, from the first plane whose name and callout count match. Two annotations
		/// named "A" therefore need two callouts named "A". Returns null when no plane pairs up
		/// fully. An empty annotation list matches a plane with no callouts and yields an empty
		/// list.
		/// </summary>
		protected List<STEPEntity.DRAUGHTING_CALLOUT> GetMatchingViewAnnotations(INamedView view, List<ICadGdtAnnotation> annotations)
		{
			STEPEntity.ANNOTATION_PLANE matchingPlane = null;
			List<STEPEntity.DRAUGHTING_CALLOUT> list = new List<STEPEntity.DRAUGHTING_CALLOUT>();
			foreach (KeyValuePair<int, STEPEntity.ANNOTATION_PLANE> entry in this.STEPData.GetEntities<STEPEntity.ANNOTATION_PLANE>())
			{
				STEPEntity.ANNOTATION_PLANE plane = entry.Value;
				string name = plane.name;
				if (view.Name != name)
				{
					continue;
				}
				if (annotations.Count != plane.draughtingCallouts.Length)
				{
					continue;
				}
				int matchCount = 0;
				List<bool> used = new List<bool>();
				for (int i = 0; i < annotations.Count; i++)
				{
					used.Add(false);
				}
				foreach (ICadGdtAnnotation annotation in annotations)
				{
					STEPEntity.DRAUGHTING_CALLOUT match = null;
					STEPEntity.DRAUGHTING_CALLOUT[] draughtingCallouts = plane.draughtingCallouts;
					for (int index = 0; index < draughtingCallouts.Length; index++)
					{
						STEPEntity.DRAUGHTING_CALLOUT callout = draughtingCallouts[index];
						if (!used[index] && callout.name == annotation.Name)
						{
							used[index] = true;
							matchCount++;
							match = callout;
							list.Add(callout);
							break;
						}
					}
					if (match == null)
					{
						break;
					}
				}
				if (matchCount == annotations.Count)
				{
					matchingPlane = plane;
					break;
				}
				// Drops the partial pairing from a plane that failed, so only the winning plane's
				// callouts are returned.
				list = new List<STEPEntity.DRAUGHTING_CALLOUT>();
			}
			if (matchingPlane == null)
			{
				return null;
			}
			return list;
		}

		/// <summary>
		/// Picks the first camera with the given name whose x axis equals the negated, normalized
		/// lookAt and whose x × y equals up; null if none qualifies.
		/// </summary>
		protected STEPEntity.CAMERA_MODEL_D3 CameraForSTEPView(string viewName, Vector3d lookAt, Vector3d up)
		{
			IEnumerable<KeyValuePair<int, STEPEntity.CAMERA_MODEL_D3>> entities = this.STEPData.GetEntities<STEPEntity.CAMERA_MODEL_D3>();
			STEPEntity.CAMERA_MODEL_D3 result = null;
			foreach (KeyValuePair<int, STEPEntity.CAMERA_MODEL_D3> keyValuePair in entities)
			{
				STEPEntity.CAMERA_MODEL_D3 value = keyValuePair.Value;
				if (viewName.Equals(value.name))
				{
					STEPEntity.DIRECTION xAxis = value.orientation.xAxis;
					Vector3d xAxisVector = new Vector3d(xAxis.x, xAxis.y, xAxis.z);
					Vector3d negatedLookAt = lookAt.NormalizeInPlace();
					negatedLookAt = negatedLookAt.ScaleInPlace(-1.0);
					if (!xAxisVector.Equals(negatedLookAt))
					{
						continue;
					}
					STEPEntity.DIRECTION yAxis = value.orientation.yAxis;
					Vector3d yAxisVector = new Vector3d(yAxis.x, yAxis.y, yAxis.z);
					Vector3d v = xAxisVector.Cross(yAxisVector);
					if (!v.Equals(up))
					{
						continue;
					}
					result = value;
					break;
				}
			}
			return result;
		}

		protected override Vector3d fixedPositionFor3DXSTEPView(string viewName, Vector3d lookAt, Vector3d up)
		{
			STEPEntity.CAMERA_MODEL_D3 cameraModel = this.CameraForSTEPView(viewName, lookAt, up);
			Vector3d result = Vector3d.Zero;
			if (cameraModel != null)
			{
				STEPEntity.CARTESIAN_POINT center = cameraModel.orientation.center;
				result = new Vector3d(center.x, center.y, center.z);
			}
			return result;
		}

		protected override void fix3DXSTEPAnnotations(INamedView namedView, List<ICadGdtAnnotation> allPmi)
		{
			List<STEPEntity.DRAUGHTING_CALLOUT> matchingViewAnnotations = this.GetMatchingViewAnnotations(namedView, allPmi);
			if (matchingViewAnnotations != null)
			{
				Vector3d viewDirection = namedView.ViewDirection;
				Vector3d rightVector = viewDirection.Cross(namedView.UpVector);
				Matrix4x4 matrix4x4 = new Matrix4x4();
				matrix4x4.SetRotations(rightVector, namedView.UpVector);
				double x = 0.0;
				double y = 0.0;
				double z = 0.0;
				// Index i of the matched list belongs to allPmi[i], which relies on the ordering
				// of GetMatchingViewAnnotations. Each callout needs a first tessellated occurrence
				// whose second entity is a REPOSITIONED_TESSELLATED_ITEM; otherwise the placement
				// lookup throws.
				for (int index = 0; index < allPmi.Count; index++)
				{
					ICadGdtAnnotation cadGdtAnnotation = allPmi[index];
					STEPEntity.DRAUGHTING_CALLOUT draughtingCallout = matchingViewAnnotations[index];
					List<ImmutablePrimitiveCoord> list = new List<ImmutablePrimitiveCoord>(cadGdtAnnotation.VisualRepresentation.Vertices);
					List<Coords3f> list2 = new List<Coords3f>(list.Count);
					STEPEntity.CARTESIAN_POINT center = (draughtingCallout.tessellatedAnnotationOccurrences[0].geometricRepresentationArgs.entities[1] as STEPEntity.REPOSITIONED_TESSELLATED_ITEM).placement.center;
					// The STEP center is brought into model units by scaleFactor: a center x of 10
					// with scaleFactor 0.001 shifts every vertex by 0.01 in x.
					double offsetX = center.x * this.scaleFactor;
					double offsetY = center.y * this.scaleFactor;
					double offsetZ = center.z * this.scaleFactor;
					foreach (ImmutablePrimitiveCoord vertex in list)
					{
						matrix4x4.TransformPosition(vertex.X, vertex.Y, vertex.Z, ref x, ref y, ref z);
						x = x + offsetX;
						y = y + offsetY;
						z = z + offsetZ;
						Coords3f item = new Coords3f((float)x, (float)y, (float)z);
						list2.Add(item);
					}
					cadGdtAnnotation.VisualRepresentation.ReplaceVertices(list2);
				}
			}
		}
	}
}
