/*
 * Wraps a text and integer ID pair as an immutable tuple whose ToString returns only the text, for
 * display in lists.
 */
using System;

namespace Autodesk.Inventor.InvAIRLookResources
{
	public class QATTuple : Tuple<string, int>
	{
		public QATTuple(string text, int ID)
			: base(text, ID)
		{
		}

		public QATTuple(QATTuple item)
			: base(item.Item1, item.Item2)
		{
		}

		public QATTuple(Tuple<string, int> item)
			: base(item.Item1, item.Item2)
		{
		}

		public override string ToString()
		{
			return base.Item1;
		}
	}
}
