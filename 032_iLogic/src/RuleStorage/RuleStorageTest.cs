/*
 * Exercises rule storage on a document. ReadTest first round-trips plain lists. When a document is
 * present, it then reads back each stored rule's parameters and referenced assemblies and compares
 * two lookups of "Rule 1". WriteTest, DeleteTest and RenameTest add, remove and rename rules named
 * "Rule N". No result is reported; the reads only walk the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace iLogic.RuleStorage
{
	/// <summary>
	///  A class for testing serialization
	/// </summary>
	class RuleStorageTest
	{
		Inventor.Document m_doc;
		Inventor.InventorServerObject m_server;

		public RuleStorageTest(Inventor.Document doc, Inventor.Application app)
		{
			m_doc = doc;
			// Null when app is not an InventorServerObject; this value is later passed to
			// GetParamList.
			m_server = app as Inventor.InventorServerObject;
		}

		public void ReadTest()
		{
			ZeroSizeListTest();
			ListStorageTest();
			// The list checks need no document, but the per-rule reads do.
			if (m_doc == null)
				return;


			foreach (RuleInDocument ruleInDoc in new DocumentRuleList(m_doc))
			{
				ReadRuleParameters(ruleInDoc);

				ReadRefAssems(ruleInDoc);
			}

			RuleEquivalenceTest();
		}

		public void WriteTest()
		{
			DocumentRuleList newrulelist = new DocumentRuleList(m_doc);

			int rulecount = 0;
			// Tries "Rule 0" through "Rule 39", skipping names in use, and stops after three new
			// names. For example, if "Rule 0" already exists, then "Rule 1", "Rule 2" and "Rule 3"
			// are added.
			for (int i = 0; i < 40; i++)		// 40
			{
				string withname = "Rule " + i.ToString();
				if (newrulelist.NameIsUsed(withname) == false)
				{
					RuleInDocument newrule = newrulelist.AddByName(withname, false);

					if (newrule != null)
					{
						newrule.RuleText = "ege = " + i.ToString();

						AddRuleParameters(newrule);
						AddRefAssems(newrule);
					}

					// Counted even when AddByName returns null, so a failed add still uses up one
					// of the three.
					rulecount++;
					if (rulecount == 3)
					{
						break;
					}
				}
			}

		}

		public void DeleteTest()
		{
			DocumentRuleList newrulelist = new DocumentRuleList(m_doc);

			RuleInDocument ruletodelete = newrulelist.GetRuleByName("Rule 1");
			if (ruletodelete != null)
			{
				DocumentRuleListUtil.DeleteRule(ruletodelete, newrulelist, m_doc, false);
			}
		}

		public void RenameTest()
		{
			DocumentRuleList newrulelist = new DocumentRuleList(m_doc);
			string oldname = "Rule 1";
			string newname= "Rule 1A";

			RuleInDocument ruletorename = newrulelist.GetRuleByName(oldname);
			if (ruletorename != null)
			{
				ruletorename.Name = newname;
				// Reading Name back makes the rename go through the stored value.
				string name = ruletorename.Name;		// read back
			}
		}

		private void RuleEquivalenceTest()
		{
			RuleInDocument ruleInDoc = new DocumentRuleList(m_doc).GetRuleByName("Rule 1");
			if (ruleInDoc == null)
				return;

			RuleRefererenceEquals(ruleInDoc);
		}

		/// <summary>
		/// Compares by reference: returns true only when a fresh lookup by the same name yields the
		/// very same AttributeSet object.
		/// </summary>
		bool RuleRefererenceEquals(RuleInDocument rule1)
		{
			RuleInDocument test = new DocumentRuleList(m_doc).GetRuleByName(rule1.Name);

			if (rule1.AttributeSet != test.AttributeSet)
				return false;

			return true;
		}

		void AddRuleParameters(RuleInDocument rule)
		{
			rule.RuleExecText = "Test...";
			Inventor.Parameters parameters = CadDocUtil.DocGetParams(m_doc);
			
			List<CadParamWithName> paramList = new List <CadParamWithName>(parameters.Count);

			int count = 0;
			foreach(Inventor.Parameter inventorParam in parameters)
			{
				CadParamWithName paramWithName = CadParamWithNameFactory.CreateCadParamWithName(inventorParam,string.Empty);
				paramWithName.IsOutput = (count % 2) == 0;

				paramList.Add(paramWithName);
			}

			rule.SetParamList(paramList);
		}

		bool ReadRuleParameters(RuleInDocument rule)
		{
			List<CadParamWithName> paramList = new List<CadParamWithName>();
			// Any nonzero status from GetParamList is treated as a failed read.
			if (rule.GetParamList(ref paramList, m_server) != 0)
				return false;

			foreach (CadParamWithName param in paramList)
			{
				// Read
			}

			return true;
		}

		void AddRefAssems(RuleInDocument rule)
		{
			List<string> assems = new List<string>();
			assems.Add("Before, After");
			assems.Add("Inventor.dll");

			rule.SetRefAssems(assems);
		}

		bool ReadRefAssems(RuleInDocument rule)
		{
			List<string> assems = rule.GetRefAssems();
			if (assems == null)
				return false;

			foreach (string assem in assems)
			{
				// Read
			}
			return true;
		}

		void ZeroSizeListTest()
		{
			// Version 23 failure

			List<int> intlist = new List<int>(0) { 4323, -87 };
			// A list created with capacity 0 grows once the two initializer items are added, so
			// Capacity is then 4.
			int count = intlist.Count;

			int capacity = intlist.Capacity;
		}

		void ListStorageTest()
		{
			// Test serializing a list of strings, because it failed in R11.
			List<string> list = new List<string>();
			// A newly created empty List has Capacity 0.
			int capacity = list.Capacity;

			list.Add("0");
			list.Add("ß▬α");
			list.Add("");
			// Empty and null entries sit beside non-ASCII text so that the byte-array round trip
			// has to handle each of them.
			list.Add(null);
			list.Add("End");

			capacity = list.Capacity;

			// Read
			byte[] listBuffer = NoNameBinarySerializerUtil.StringListToByteArray(list);
			// readList is not compared with list; the test only needs the round trip to finish.
			List<string> readList = NoNameBinarySerializerUtil.ByteArrayToStringList(listBuffer);
		}
	}

}
