/*
 * Groups a face's color, topoBrepData value, face index and facePids list.
 */
using System.Collections.Generic;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Component.Cad.Prc
{
 	public class FaceLookupData
	{
		public Color4f trueColor;
		public uint topoBrepData;
		public int faceIndex;
		public List<int> facePids;
	}
}
