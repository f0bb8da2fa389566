/*
 * Static numeric and list helpers: thin wrappers over Math, a positive-only sign test, max and min
 * over any number of arguments, a tolerance comparison, and builders that copy their arguments
 * into an ArrayList.
 */
using System;
using System.Collections;
using System.Linq;

namespace Autodesk.iLogic.Runtime
{
    public static class LmiMath
    {

        public static double Ceil(double d)
        {
            return Math.Ceiling(d);
        }

        public static int Sign0(double d)
        {
            // Only strictly positive input returns 1; zero, negative numbers and NaN all return 0,
            // because NaN > 0 is false.
            if (d > 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public static double Ln(double d)
        {
            return Math.Log(d);
        }

        public static double MaxOfMany(params double[] values)
        {
            // With no arguments the result stays 0.0, so MaxOfMany() returns 0.
            double result = 0.0;
            if (values.Length > 0)
            {
                // Seeding from the first element keeps all-negative input correct: MaxOfMany(-3,
                // -1) starts at -3 and ends at -1, not 0.
                result = values[0];
            }
            foreach (double v in values)
            {
                // A NaN after the first element never passes this test and is skipped, while a NaN
                // in first place stays the result.
                if (v > result)
                {
                    result = v;
                }
            }
            return result;
        }

        public static double MinOfMany(params double[] values)
        {
            // As in MaxOfMany, an empty call returns 0.0, and seeding from values[0] keeps
            // MinOfMany(2, 5) at 2 rather than 0.
            double result = 0.0;
            if (values.Length > 0)
            {
                result = values[0];
            }
            foreach (double v in values)
            {
                if (v < result)
                {
                    result = v;
                }
            }
            return result;
        }

        public static bool EqualWithinTolerance(double a, double b, double tolerance)
        {
            // The bound is inclusive, and a NaN in either input always gives false.
            return Math.Abs(a - b) <= tolerance;
        }

        // Same as EqualWithinTolerance (defaults to 1e-07)
        public static bool EqualWithinTolerance(double a, double b)
        {
            return EqualWithinTolerance(a, b, 1e-07);
        }

        // Creates an ArrayList of objects
        public static ArrayList MakeList(params object[] vals)
        {
            // Elements are added in argument order, nulls included, and MakePath returns this list
            // unchanged.
            ArrayList ret = new ArrayList();
            // Copy objects from 'vals' to ArrayList object
            foreach (object ob in vals)
                ret.Add(ob);
            // Finished
            return ret;
        }

        // Creates a path as an ArrayList of objects
        public static ArrayList MakePath(params object[] pathLevels)
        {
            // For now, we just return an ArrayList
            return MakeList(pathLevels);
        }
    } // class
} // namespace
