/*
 * Grows a list with newly constructed T items, or trims items from its end, until its Count equals
 * size.
 */
using System;
using System.Collections.Generic;

namespace CalveFen.DesignTool {
  public class ListSize {
    public static void SetSize<T>(List<T> list, int size) where T :new(){
      while (!(list.Count == size)) {
        if (list.Count < size)
          list.Add(new T());
        if (list.Count > size)
          list.RemoveAt(list.Count - 1);
      }
    }
  }
}
