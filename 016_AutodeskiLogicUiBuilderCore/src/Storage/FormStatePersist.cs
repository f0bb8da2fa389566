/*
 * Records the state of a form window between sessions: size, position, DIP-to-pixel factors,
 * splitter positions, group expansion and selected tab pages. The state is written and read with
 * XmlSerializer, either to a file or to a byte array. typesForXml names the element types of the
 * lists. Saving uses the runtime type, so subclasses serialize their own members, while restoring
 * always asks for FormStatePersist. AnyListChanged lets a subclass compare its lists with an
 * earlier snapshot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Storage
{
	public class FormStatePersist
	{
		public Size Size
		{ get; set; }

		public Point Location
		{ get; set; }

		public DipToPixelConversion DipToPixelConversionFactors
		{ get; set; }

		public List<SplitterLocation> SplitterLocations
		{ get; set; }

		public List<GroupExpansionState> GroupExpansionStateList
		{ get; set; }

		public List<TabGroupSelectedPage> TabGroupSelectedPageList
		{ get; set; }

		protected bool AnyListChanged(FormStatePersist original)
		{
			return ListChanged(SplitterLocations, original.SplitterLocations)
				|| ListChanged(GroupExpansionStateList, original.GroupExpansionStateList)
				|| ListChanged(TabGroupSelectedPageList, original.TabGroupSelectedPageList);
		}

		private static bool ListChanged<T>(List<T> aList, List<T> bList)
			where T: IEquatable<T>
		{
			// A null list and an empty list count as equal, so null compared with an empty list
			// reports no change.
			if ((aList == null) && (bList == null))
				return false;
			if ((aList == null) && (bList.Count == 0))
				return false;
			if ((bList == null) && (aList.Count == 0))
				return false;
			if ((aList == null) || (bList == null))
				return true;
			if (aList.Count != bList.Count)
				return true;

			// The counts are equal at this point, so MoveNext always succeeds and items are
			// compared pairwise in order. The same items in a different order count as a change.
			using(List<T>.Enumerator bEnum = bList.GetEnumerator())
			{
				foreach (T a in aList)
				{
					bEnum.MoveNext();
					if (!a.Equals(bEnum.Current))
						return true;
				}
			}

			return false;
		}

		public bool IsValid
		{
			get
			{
				// A zero size still counts as valid when the location is not (0, 0), so
				// InvalidateSize alone does not always make the state invalid.
				return SizeIsValid || (Location.X != 0) || (Location.Y != 0);
			}
		}

		public bool SizeIsValid
		{
			get
			{
				return (Size.Width > 0) && (Size.Height > 0);
			}
		}

		public void InvalidateSize()
		{
			Size = new Size(0, 0);
		}

		public void SaveToFile(string fileName)
		{
			try
			{
				// Serializer failures and denied access are swallowed silently; other exceptions,
				// such as a missing directory, propagate.
				XmlSerializer formStateSerializer = new XmlSerializer(GetType(), typesForXml);
				using(StreamWriter sw = new StreamWriter(fileName))
					formStateSerializer.Serialize(sw, this);
			}
			catch(InvalidOperationException)
			{ }
			catch (UnauthorizedAccessException)
			{ }
		}

		public byte[] SaveToByteArray()
		{
			try
			{
				XmlSerializer formStateSerializer = new XmlSerializer(GetType(), typesForXml);
				using (MemoryStream stream = new MemoryStream())
				{
					formStateSerializer.Serialize(stream, this);
					return stream.ToArray();
				}
			}
			catch(InvalidOperationException)
			{
				// An empty array signals that serialization failed.
				return new byte[0];
			}
		}

		public static FormStatePersist RestoreFromFile(string fileName)
		{
			// Unlike the byte-array version, nothing is caught here, so a missing file or
			// malformed XML reaches the caller.
			XmlSerializer formStateSerializer = new XmlSerializer(typeof(FormStatePersist), typesForXml);
			using (StreamReader sr = new StreamReader(fileName))
				return (FormStatePersist)formStateSerializer.Deserialize(sr);
		}

		public static FormStatePersist RestoreFromByteArray(byte[] bytes)
		{
			try
			{
				XmlSerializer formStateSerializer = new XmlSerializer(typeof(FormStatePersist), typesForXml);
				using (MemoryStream stream = new MemoryStream(bytes))
					return (FormStatePersist)formStateSerializer.Deserialize(stream);
			}
			catch(InvalidOperationException)
			{
				// XmlSerializer reports malformed XML as InvalidOperationException, so bad or
				// empty bytes give a default state whose IsValid is false.
				return new FormStatePersist();
			}
		}

		static Type[] typesForXml = {typeof(SplitterLocation), typeof(GroupExpansionState), typeof(TabGroupSelectedPage), typeof(DipToPixelConversion)};
	}

	public class SplitterLocation : IEquatable<SplitterLocation>
	{
		public string Name
		{ get; set; }

		public Point Location
		{ get; set; }

		/// <summary>
		/// Returns a new entry with the same name and the location passed through transform; this
		/// entry is unchanged.
		/// </summary>
		public SplitterLocation CopyAndTransform(Func<Point, Point> transform)
		{
			return new SplitterLocation
			{
				Name = Name,
				Location = transform(Location),
			};
		}

		public bool Equals(SplitterLocation other)
		{
            return (other != null) && (Name == other.Name) && (Location == other.Location);
		}

        public bool EqualTo(SplitterLocation other)
		{
			return Equals(other);
		}
    }

    public class GroupExpansionState : IEquatable<GroupExpansionState>
	{
		public string Name
		{ get; set; }

		public bool Expanded
		{ get; set; }

        public bool Equals(GroupExpansionState other)
        {
            return (other != null) && (Name == other.Name) && (Expanded == other.Expanded);
        }
    }

    public class TabGroupSelectedPage : IEquatable<TabGroupSelectedPage>
    {
		public string Name
		{ get; set; }

		public int SelectedIndex
		{ get; set; }

        public bool Equals(TabGroupSelectedPage other)
        {
            return (other != null) && (Name == other.Name) && (SelectedIndex == other.SelectedIndex);
        }
    }

    public class DipToPixelConversion
    {
		public double WidthFactor
		{ get; set; }

		public double HeightFactor
		{ get; set; }

		public DipToPixelConversion()
		{ }

		/// <summary>
		/// Expects the width factor at index 0 and the height factor at index 1, the same order
		/// GetFactors returns, so the two round-trip.
		/// </summary>
		public DipToPixelConversion(double[] factors)
		{
			WidthFactor = factors[0];
			HeightFactor = factors[1];
		}

		public double[] GetFactors()
		{
			return new double[] { WidthFactor, HeightFactor };
		}
	}
}
