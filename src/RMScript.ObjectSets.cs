/*
 * Defines data shapes for object sets and animal pools, and picks a random animal from a pool
 * while honouring each animal's region exclusions.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 162

public partial class RMScript : RandomMap
{
	private struct ExternalObjectSet
	{
		public Dictionary<string, ObjectDef> ObjectList;
		public Dictionary<string, Grouping> GroupingList;

		public ExternalObjectSet(Dictionary<string, ObjectDef> ObjectDefIDList, Dictionary<string, Grouping> GroupingIDList)
		{
			this.ObjectList = ObjectDefIDList;
			this.GroupingList = GroupingIDList;
		}
	};

	public struct AnimalCollective
	{
		public struct AnimalData
		{
			public string Protounit;
			public int SuggestedNumber;
			public List<string> ExcludeList;
		};

		public List<AnimalData> Predators;
		public List<AnimalData> Dangerous;
		public List<AnimalData> Herdables;
		public List<AnimalData> Huntables;

		/// <summary>
		/// Keeps drawing a random index until the entry's ExcludeList is null or lacks regionName,
		/// so it never returns an animal excluded for that region. The returned AnimalData is a
		/// struct copy, but its ExcludeList still refers to the same list.
		/// </summary>
		public AnimalData GetRandomAnimalData(List<AnimalData> dataList, string regionName)
		{
			bool done = false;
			AnimalData animalData = new AnimalData();
			do
			{
				int index = RandInt(0, dataList.Count - 1);
				animalData = dataList[index];
				// see if this one is allowed in our chosen region - if not, try again
				if ((animalData.ExcludeList == null) || (animalData.ExcludeList.Contains(regionName) == false))
					done = true;
			} while (done == false);

			return animalData;
		}
	};

#pragma warning restore 162
} // end of RMScript class
