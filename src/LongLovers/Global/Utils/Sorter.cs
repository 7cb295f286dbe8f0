/*
 * Orders ints by a list of key functions. Each pass stably re-sorts the whole sequence, so the
 * last function is the primary key and earlier ones break ties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LongLovers.Global.Utils
{
	public static class Sorter
	{
		public static List<int> SortIntsByInts(List<Func<int, int>> sortFunctions, IEnumerable<int> inputList,
			bool descendingOrder = true)
		{
			foreach (var sortFunction in sortFunctions)
			{
				inputList = descendingOrder ? inputList.OrderByDescending(sortFunction) : inputList.OrderBy(sortFunction);
			}

			return inputList.ToList();
		}
	}
}
