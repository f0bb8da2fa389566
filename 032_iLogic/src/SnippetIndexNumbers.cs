namespace iLogic
{
	public class CategoryIndexSpec
	{
		public string m_name;
		public int m_baseIndex;
		public int m_maxIndex;
	}

	public static class SnippetIndexNumbers
	{
		public static void AddNumbers(CodeSnippets snips)
		{
			// The categories have non-zero base numbers that are multiples of 1000.

			// Initially the categories will have a zero for the base index.  Here we need to: 
			//    a. Find the highest index number.
			//    b. Assign a new category the next base index

			// Within a Category, 
			//    Find the maximum index number withing that category.

			var catList = new System.Collections.Generic.List<CategoryIndexSpec>();

			string lastCategory = "";
			CategoryIndexSpec curCatSpec = null;
			foreach (var snip in snips.Snippets)
			{
				// Categories are grouped by runs of consecutive snippets. A category that
				// reappears after another one starts a new spec, and the lookup below takes the
				// first spec with that name.
				if (snip.Category != lastCategory)
				{
					lastCategory = snip.Category;
					var newCat = new CategoryIndexSpec();
					newCat.m_name = snip.Category;
					// Rounds down to the thousand: index 3007 gives base 3000, and any index under
					// 1000 gives 0, meaning no base yet.
					newCat.m_baseIndex = (snip.Index / 1000) * 1000;
					newCat.m_maxIndex = snip.Index;
					catList.Add(newCat);
					curCatSpec = newCat;
				}
				else if (curCatSpec != null)
				{
					if (curCatSpec.m_baseIndex <= 0)
						curCatSpec.m_baseIndex = (snip.Index / 1000) * 1000;
					if (snip.Index > curCatSpec.m_maxIndex)
						curCatSpec.m_maxIndex = snip.Index;
				}
			}

			// Find highest base index
			int highestBase = 0;
			foreach (var cat in catList)
			{
				if (cat.m_baseIndex > highestBase)
					highestBase = cat.m_baseIndex;
			}

			// Assign base indexes to categories without any.
			foreach (var cat in catList)
			{
				if (cat.m_baseIndex <= 0)
				{
					// With a highest base of 3000, two unbased categories get 4000 and 5000. Max
					// equals base, so their first snippet becomes 4001.
					highestBase += 1000;
					cat.m_baseIndex = highestBase;
					cat.m_maxIndex = cat.m_baseIndex;
				}
			}

			// Assign index values to snips without any.
			foreach (var snip in snips.Snippets)
			{
				// Indexes under 1000 count as unnumbered.
				if (snip.Index < 1000)
				{
					foreach (var cat in catList)
					{
						if (cat.m_name == snip.Category)
						{
							snip.Index = cat.m_maxIndex + 1;
							cat.m_maxIndex = snip.Index;
							break;
						}
					}
				}
			}
		}

		#region Test Functions
		public static void TestAddNumbers()
		{
			// Check to see if there are custom snippets
			if (string.IsNullOrEmpty(iLogic.Properties.Settings.Default.EditRuleSnippetsCustomFilename))
				return;

			// Read in user snippets
			string snipPath = iLogic.Properties.Settings.Default.EditRuleSnippetsCustomFilename;
			var userSnips = CodeSnippetsRead.ReadXML(snipPath);

			// Change the index numbers
			AddNumbers(userSnips);

			// Write them out.
			userSnips.WriteXML(snipPath);
		}

		#endregion Test Functions
	}
}
