/*
 * Holds the inputs for a helix whose pitch changes along its length, and Coil_points turns them
 * into a 3D sketch spline in the active document. Points fall in three runs: a lead-in with a
 * constant axial step, a middle run whose step grows from stp/nrppr toward endp/nrppr, and a final
 * constant-step run with one closing point. Each run places nrppr points per turn on a circle of
 * diameter Diam. Coordinates are gathered in 1-based arrays, shifted so the first point lands on
 * m_startHelixPt, and fitted with m_splineFitEnum.
 */
using Inventor;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Reflection;

namespace GeneralTools
{
	internal class PitchHelixRequest
	{
		private Inventor.Application m_application;
		private double m_endPitchRev;
		private double m_endPitch;
		private double m_startPitchRev;
		private double m_startPitch;
		private double m_numberRevHelix;
		private double m_numberPtPerRev;
		private Inventor.Point m_startHelixPt;
		private Inventor.PlanarSketch m_selectSk;
		private Inventor.WorkAxis m_centerAxis;
		private string m_filpDirc;
		private SplineFitMethodEnum m_splineFitEnum;
		private Inventor.PartFeatureOperationEnum m_partFeatureOperation;
		public PitchHelixRequest(
				ref Inventor.Application application,
				ref Inventor.Point startHelixPt,
				ref Inventor.PlanarSketch selectSk,
				ref Inventor.WorkAxis centerAxis,
				double endPitchRev,
				double endPitch,
				double startPitchRev,
				double startPitch,
				double numberRevHelix,
				double numberPtPerRev,
				string filpDirc,
				SplineFitMethodEnum splineFitEnum,
				PartFeatureOperationEnum partFeatureOperation)
		{
			m_application = application;
			m_startHelixPt = startHelixPt;
			m_centerAxis = centerAxis;
			m_selectSk = selectSk;
			m_endPitchRev = endPitchRev;
			m_endPitch = endPitch;
			m_startPitchRev = startPitchRev;
			m_startPitch = startPitch;
			m_numberPtPerRev = numberPtPerRev;
			m_numberRevHelix = numberRevHelix;
			m_filpDirc = filpDirc;
			m_splineFitEnum = splineFitEnum;
			m_partFeatureOperation = partFeatureOperation;
		}
		private Inventor.SketchSpline3D Coil_points(
			Inventor.Point startpnt,
			int endpr,
			int endp,
			int stpr,
			int stp,
			double Diam,
			int nrh, 
			int nrppr)
		{
			Inventor.SketchSpline3D Coil_points = default;
			SketchSpline3D spline3D;
			Inventor.Sketch3D sketch3D;
			double armpprev;
			// Degrees between consecutive points on one turn; with nrppr = 8 it is 45. The 360 is
			// cast first, so nrppr = 0 gives infinity instead of DivideByZeroException.
			double spacing = (double)360 / nrppr;
			double growth = checked((0 - stp) * stpr);
			double shiftheight = checked((endp - stp) / 360d);
			checked
			{
				shiftheight /= nrppr * nrh;
				double shiftheight_old = -shiftheight;
				double cycleincrease = (double)stp / (double)(nrppr);
				// Arrays are 1-based: index 0 stays unused, and the last slot,
				// nrppr*(stpr+nrh+endpr)+1, holds the closing point of the final run.
				int[] arrnr = new int[nrppr * stpr + nrppr * nrh + nrppr * endpr + 1 + 1];
				double[] pkt_x = new double[nrppr * stpr + nrppr * nrh + nrppr * endpr + 1 + 1];
				double[] pkt_y = new double[nrppr * stpr + nrppr * nrh + nrppr * endpr + 1 + 1];
				double[] pkt_z = new double[nrppr * stpr + nrppr * nrh + nrppr * endpr + 1 + 1];
				double x;
				double y;
				double z;
				double rev;
				int revnr = 1;
				// Only an exact, case-sensitive match on this text makes every axial value
				// negative.
				if (Operators.CompareString(m_filpDirc, "Flip direction (-)", false) == 0)
				{
					revnr = -1;
				}

				int arrNr;
				int nrOfProImagePts = nrppr * stpr;
				arrNr = 1;
				{
					// Each lead-in point adds stp/nrppr, so growth climbs from -stp*stpr back to
					// zero; with stp = 2, stpr = 1 and nrppr = 4 the values are -2, -1.5, -1 and
					// -0.5.
					while (arrNr <= nrOfProImagePts)
					{
						arrnr[arrNr] = arrNr;
						armpprev = (double)(arrNr - 1) * spacing;
						pkt_y[arrNr] = Diam / 2d * Math.Cos(armpprev * 3.141592653589793 / 180d);
						pkt_z[arrNr] = Diam / 2d * Math.Sin(armpprev * 3.141592653589793 / 180d);
						arrnr[arrNr] = arrNr;
						pkt_x[arrNr] = (double)revnr * growth;
						growth = cycleincrease + growth;
						arrNr = checked(arrNr + 1);
					}
				}
				growth = 0d;
				int nrOfPreImagePts = nrppr * nrh;
				// Angles restart at 0, which continues the turn smoothly because the lead-in ends
				// one spacing short of a whole number of turns.
				for (arrNr = 1; arrNr <= nrOfPreImagePts; arrNr = checked(arrNr + 1))
				{
					arrnr[checked(arrNr + nrppr * stpr)] = arrNr;
					armpprev = (double)(arrNr - 1) * spacing;
					x = Diam / 2d * Math.Cos(armpprev * 3.141592653589793 / 180d);
					y = Diam / 2d * Math.Sin(armpprev * 3.141592653589793 / 180d);
					shiftheight_old += shiftheight;
					// (endp-stp)/360*spacing equals (endp-stp)/nrppr, so the step rises linearly
					// across the run; with stp = 2, endp = 4, nrppr = 4 and nrh = 1 the steps are
					// 0.625, 0.75, 0.875 and 1.0.
					cycleincrease = (double)stp / (double)(nrppr) + (endp - stp) / 360d * spacing * ((double)arrNr / (double)(nrppr * nrh));
					z = x;
					rev = y;
					arrnr[checked(arrNr + nrppr * stpr)] = arrNr;
					pkt_y[checked(arrNr + nrppr * stpr)] = z;
					pkt_z[checked(arrNr + nrppr * stpr)] = rev;
					pkt_x[checked(arrNr + nrppr * stpr)] = (double)revnr * growth;
					growth = cycleincrease + growth;
				}

				cycleincrease = (double)endp / (double)(nrppr);

				int nrOfStartPts = nrppr * endpr;
				// The extra iteration places a closing point at angle endpr*360, still at the
				// constant step endp/nrppr.
				for (arrNr = 1; arrNr <= nrOfStartPts + 1; arrNr = checked(arrNr + 1))
				{
					arrnr[checked(arrNr + nrppr * nrh + nrppr * stpr)] = arrNr;
					armpprev = (double)(arrNr - 1) * spacing;
					x = Diam / 2d * Math.Cos(armpprev * 3.141592653589793 / 180d);
					y = Diam / 2d * Math.Sin(armpprev * 3.141592653589793 / 180d);
					arrnr[checked(arrNr + nrppr * nrh + nrppr * stpr)] = arrNr;
					pkt_y[checked(arrNr + nrppr * nrh + nrppr * stpr)] = x;
					pkt_z[checked(arrNr + nrppr * nrh + nrppr * stpr)] = y;
					pkt_x[checked(arrNr + nrppr * nrh + nrppr * stpr)] = (double)revnr * growth;
					growth = cycleincrease + growth;
				}
				sketch3D = (Inventor.Sketch3D)((dynamic)m_application.ActiveDocument).ComponentDefinition.Sketches3D.Add();
				Inventor.TransientGeometry oTransGeom = m_application.TransientGeometry;
				ObjectCollection poinCollect = m_application.TransientObjects.CreateObjectCollection(Missing.Value);

				Inventor.Point[] spp = new Inventor.Point[nrppr * stpr + nrppr * nrh + nrppr * endpr + 1 + 1];
				double dX;
				double dY;
				double dZ;
				// These offsets move point 1 onto m_startHelixPt; the axial values map to model Z
				// and the circle lies in XY, so the helix runs parallel to Z.
				dX = m_startHelixPt.X - pkt_y[1];
				dY = m_startHelixPt.Y - pkt_z[1];
				dZ = m_startHelixPt.Z - pkt_x[1];

				int nrOfPts = nrppr * stpr + nrppr * nrh + nrppr * endpr + (1);
				for (arrNr = 1; arrNr <= nrOfPts; arrNr = checked(arrNr + 1))
				{
					spp[checked(arrNr - 1)] = oTransGeom.CreatePoint((double)pkt_y[arrNr] + dX, (double)pkt_z[arrNr] + dY, (double)pkt_x[arrNr] + dZ);
					poinCollect.Add(spp[checked(arrNr - 1)]);
				}
				spline3D = sketch3D.SketchSplines3D.Add(poinCollect, m_splineFitEnum);
				Coil_points = spline3D;
			}
			return Coil_points;
		}
	}
}
