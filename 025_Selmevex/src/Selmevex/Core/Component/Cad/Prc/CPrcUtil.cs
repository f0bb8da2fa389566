/*
 * Static helpers that share one process-wide tolerance held in Module1. InitializeAdobeInstance
 * resets it, AdjustSettingsForBoxSize rescales it from the model's bounding box, and
 * GetViewScaleFactor uses it as its starting value and early return, so the reset and the rescale
 * must run before scale factors are requested. Other helpers pack face keys into colour channels
 * and back, allocate and fill native attribute arrays, rename CATIA default feature names and
 * build breadcrumb id paths.
 */
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Selmevex.Core.Component.Cad.Prc
{
	public partial class CPrcUtil
	{
		/// <summary>
		/// Bumps the shared lock count and puts the tolerance back to its fixed starting value,
		/// discarding any earlier box-based adjustment.
		/// </summary>
		public static void InitializeAdobeInstance()
		{
			Module1.s_lLockCount += 1u;
			Module1.s_A3DCallbacksErrorMaxTolerance = 0.0101496605f;
		}

		/// <summary>
		/// The tolerance becomes about 2.5% of the diagonal, so a diagonal of 200 gives 5; a zero
		/// or negative diagonal keeps the previous value.
		/// </summary>
		public static void AdjustSettingsForBoxSize(double bboxDiagonal)
		{
			if (bboxDiagonal > 0.0)
			{
				Module1.s_A3DCallbacksErrorMaxTolerance = (float)(bboxDiagonal * 0.05000000074505806 * 0.5);
			}
		}

		/// <summary>
		/// Splits the key into three base-100 digit pairs, one per channel, each scaled into 0..1:
		/// 123456 gives red 12, green 34 and blue 56, so the colour is (0.12, 0.34, 0.56). Keys
		/// above 999999 push red past 1.0.
		/// </summary>
		public static Color4f GetHijackColorFromIndex(int faceKey)
		{
			int red = faceKey / 10000;
			int remainder = faceKey - red * 10000;
			int green = remainder / 100;
			int blue = remainder - green * 100;
			double r = red / 100.0;
			double g = green / 100.0;
			double b = blue / 100.0;
			return new Color4f(r, g, b);
		}

		/// <summary>
		/// Inverse of GetHijackColorFromIndex. Adding 0.5 before truncating rounds to the nearest
		/// integer, so a channel stored as 0.3399999 still yields 34. Example: (0.12, 0.34, 0.56)
		/// gives 56 + (1200 + 34) * 100 = 123456.
		/// </summary>
		public static int GetIndexFromHijackColor(Color4f color)
		{
			int red = (int)(color.R * 100.0 + 0.5);
			int green = (int)(color.G * 100.0 + 0.5);
			int blue = (int)(color.B * 100.0 + 0.5);
			return blue + (red * 100 + green) * 100;
		}

		public static unsafe void** AllocateAttributeArray(int numAttributes)
		{
			// Each slot holds one 8-byte pointer. A negative count turns into a huge unsigned
			// value here, and any count whose byte size would overflow is clamped to
			// ulong.MaxValue, so the size never wraps around to a small block.
			ulong count = (ulong)numAttributes;
			ulong size;
			if (count <= ulong.MaxValue / 8ul)
			{
				size = count * 8ul;
			}
			else
			{
				size = ulong.MaxValue;
			}
			return (void**)Module1.AllocateBlock(size);
		}

		public static unsafe void SetStringAttributeData(void** pAttr, int attributeIndex, string attributeName, string attributeValue)
		{
			// Both encoded buffers are released as soon as SetAttributeData returns, so nothing
			// may keep these pointers after this call.
			sbyte* nameChars = GetUTF8EncodedChars(attributeName);
			sbyte* valueChars = GetUTF8EncodedChars(attributeValue);

			SetAttributeData(pAttr, attributeIndex, A3DEModellerAttributeType.kA3DModellerAttributeTypeString, nameChars, valueChars);
			Module1.ReleaseBlock((void*)nameChars);
			Module1.ReleaseBlock((void*)valueChars);
		}

		/// <summary>
		/// A non-zero native return code is only written to the console; the caller carries on as
		/// if the call had succeeded.
		/// </summary>
		public static void checkIRet(int iRet)
		{
			if (iRet != 0)
			{
				string text = iRet.ToString();
				Console.WriteLine("iRet failure " + text);
			}
		}

		public static unsafe string GetUnicodeString(sbyte* inBuffer)
		{
			return Module1.NativeToManagedString(inBuffer);
		}

		public static float GetViewScaleFactor(ICadEntity cadEntity, bool softwareStipplingIsActive)
		{
			return GetViewScaleFactor(cadEntity, softwareStipplingIsActive, false);
		}

		/// <summary>
		/// The shared tolerance is returned unchanged unless stippling is forced, or unless
		/// software stippling is active and the entity is a GDT annotation or supplemental geometry
		/// with at least one non-solid line font group. When overrideUseStippling is true,
		/// cadEntity must be an ICadDisplayableChild, or the cast further down throws.
		/// </summary>
		public static float GetViewScaleFactor(ICadEntity cadEntity, bool softwareStipplingIsActive, bool overrideUseStippling)
		{
			float scaleFactor = Module1.s_A3DCallbacksErrorMaxTolerance;
			bool useStippling = overrideUseStippling;
			if (!overrideUseStippling)
			{
				if (!softwareStipplingIsActive)
				{
					return Module1.s_A3DCallbacksErrorMaxTolerance;
				}
				IPrimitives primitives = null;
				if (cadEntity.TypeOfEntity == CadEntityType.GdtAnnotation)
				{
					primitives = ((ICadGdtAnnotation)cadEntity).VisualRepresentation;
				}
				else if (cadEntity.TypeOfEntity == CadEntityType.SupplementalGeometry)
				{
					primitives = ((ICadDisplayableChild)cadEntity).VisualRepresentation;
				}
				if (primitives == null)
				{
					return Module1.s_A3DCallbacksErrorMaxTolerance;
				}
				foreach (IPrimitiveGroup group in primitives.PrimitiveGroups)
				{
					if (((PrimitiveGroup)group).LineFont != LineFont.Solid)
					{
						useStippling = true;
						break;
					}
				}
				if (!useStippling)
				{
					return Module1.s_A3DCallbacksErrorMaxTolerance;
				}
			}
			// smallestSize starts at half the diagonal and largestSize at zero. With point groups
			// and no view showing the entity, the result is therefore halfDiagonal * 0.75 * 3; a
			// diagonal of 200 gives 225.
			bool hasPointGroups = false;
			float stippleScale = 3f;
			float largestSize = 0f;
			ICadProduct product = cadEntity.OwnerCadDoc.GetProduct();
			double diagonalSize = product.BoundingBoxGeometryOnly.DiagonalSize;
			float smallestSize = (float)(diagonalSize * 0.5);
			if (overrideUseStippling)
			{
				foreach (IPrimitiveGroup group in ((ICadDisplayableChild)cadEntity).VisualRepresentation.PrimitiveGroups)
				{
					if (((PrimitiveGroup)group).GroupPrimitiveType == PrimitiveType.Points)
					{
						hasPointGroups = true;
						break;
					}
				}
			}
			Dictionary<int, ICadOccurrence[]> occurrencesMap = new Dictionary<int, ICadOccurrence[]>();
			// Only views in which some visible occurrence refers back to this entity's id
			// contribute a candidate size.
			foreach (INamedView view in product.TopLevelViews)
			{
				List<ICadEntity> allVisibleOccurrences = product.GenerateEvaluatedNamedView(view, occurrencesMap).GetAllVisibleOccurrences();
				bool entityIsVisible = false;
				foreach (ICadEntity occurrence in allVisibleOccurrences)
				{
					if (occurrence.TypeOfEntity == CadEntityType.SupplementalGeometryOccurrence)
					{
						ICadSupplementalGeometryOccurrence supplementalOccurrence = (ICadSupplementalGeometryOccurrence)occurrence;
						if (supplementalOccurrence == null || supplementalOccurrence.SupplementalGeometry.Id != cadEntity.Id)
						{
							continue;
						}
						entityIsVisible = true;
						break;
					}
					if (occurrence.TypeOfEntity == CadEntityType.GdtOccurrence)
					{
						ICadGdtOccurrence gdtOccurrence = (ICadGdtOccurrence)occurrence;
						if (gdtOccurrence != null && gdtOccurrence.Gdt.Id == cadEntity.Id)
						{
							entityIsVisible = true;
							break;
						}
					}
				}
				if (entityIsVisible)
				{
					float halfDiagonal = (float)(product.BoundingBoxGeometryOnly.DiagonalSize * 0.5);
					float minimumSize = halfDiagonal * 0.0001f;
					// A clip extent of zero or less falls back to the window size. The view size
					// is the smaller clip clamped between halfDiagonal * 0.0001 and halfDiagonal.
					// Example: window 50, clipX 0, clipY 40 and halfDiagonal 100 give 40, so the
					// candidate is 2.
					float clipX = view.ClipX > 0f ? view.ClipX : view.WindowSize;
					float clipY = view.ClipY > 0f ? view.ClipY : view.WindowSize;
					float smallerClip = clipX < clipY ? clipX : clipY;
					float viewSize = smallerClip < view.WindowSize ? smallerClip : view.WindowSize;
					viewSize = viewSize > minimumSize ? viewSize : minimumSize;
					float size = viewSize < halfDiagonal ? viewSize : halfDiagonal;
					float candidate = size * 0.05f;
					// Without point groups the result is the largest candidate, but never less
					// than the tolerance. With point groups, candidates only update the running
					// extremes.
					if (hasPointGroups)
					{
						largestSize = candidate > largestSize ? candidate : largestSize;
						smallestSize = candidate < smallestSize ? candidate : smallestSize;
					}
					else if (candidate > scaleFactor)
					{
						scaleFactor = candidate;
					}
				}
			}
			if (hasPointGroups)
			{
				// Leans toward the smallest view: candidates of 2 and 4 give (1.5 + 1) * 3 = 7.5.
				scaleFactor = (float)((smallestSize * 0.75 + largestSize * 0.25) * stippleScale);
			}
			return scaleFactor;
		}

		/// <summary>
		/// Replacements are ordinal, case-sensitive and applied one after another to the running
		/// result, so "Open_body.1" becomes "Geometrical Set.1". A null name throws.
		/// </summary>
		public static string CorrectDefaultCatiaName(string name)
		{
			name = name.Replace("GSMPlane", "Plane");
			name = name.Replace("GSMMonoDim", "Curve");
			name = name.Replace("GSMBiDim", "Surface");
			name = name.Replace("GSMLine", "Line");
			name = name.Replace("GSMPoint", "Point");
			name = name.Replace("Open_body", "Geometrical Set");
			name = name.Replace("GSMOffset", "Offset");
			name = name.Replace("GSMFill", "Fill");
			name = name.Replace("MechanicalTool", "PartBody");
			name = name.Replace("HybridBody", "Body");
			name = name.Replace("GSMSplit", "Split");
			name = name.Replace("GSMAxisLine", "Axis");
			name = name.Replace("GSMIntersect", "Intersect");
			return name.Replace("GSMProject", "Project");
		}

		/// <summary>
		/// The path starts with the root assembly id and then, for each instance id, adds that id
		/// followed by the id of its referenced entity: [5, 9] gives root, 5, ref(5), 9, ref(9). An
		/// empty list yields just the root. Every id must resolve to an instance, since the lookup
		/// result is used without a null check.
		/// </summary>
		public static CadDocBreadCrumbPath BreadCrumbFromIdList(ICadDocument currentDocument, List<int> ids)
		{
			CadDocBreadCrumbPath cadDocBreadCrumbPath = new CadDocBreadCrumbPath();
			cadDocBreadCrumbPath.AddId(currentDocument.GetProduct().RootAssembly.Id);
			List<int>.Enumerator enumerator = ids.GetEnumerator();
			if (enumerator.MoveNext())
			{
				do
				{
					int current = enumerator.Current;
					cadDocBreadCrumbPath.AddId(current);
					ICadInstance cadInstance = currentDocument.GetProduct().InstanceById(current);
					cadDocBreadCrumbPath.AddId(cadInstance.ReferencedEntity.Id);
				}
				while (enumerator.MoveNext());
			}
			return cadDocBreadCrumbPath;
		}

		public static void SetShowInView(INamedView view, ICoreFingerprint fp, bool show)
		{
			if (show)
			{
				view.AddEntityToShow(fp);
				return;
			}
			view.RemoveEntityToShow(fp);
		}
	}
}
