/*
 * Resizes a list in place to size items, removing from the end or appending new T() for reference
 * types and the default value for value types.
 */
using System;
using System.Collections.Generic;
namespace CalveFen.DesignTool
{
	public class ListSize
	{
		public static void SetSize<T>(List<T> list,int size) where  T:new()
		{
			while(list.Count != size)
			{
				if( list.Count < size)
				{
					list.Add(default(T)==null?new T():default(T));
				}
				if( list.Count > size)
				{
					list.RemoveAt(list.Count - 1);
				}
			}
		}
	}
}
