/*
 * Pads or trims a list in place until its Count equals the requested size. Missing slots are
 * filled with new T() at the end, and extra items are removed from the end.
 */
using System;
using System.Collections.Generic;

namespace CalveFen.DesignTool
{
    //Description:将一个List<>类的长度设为定值，定义为显示控件的公共函数
   public class ListSize
    {
       /// <summary>将一个List<>类的长度设为定值，定义为显示控件的公共函数</summary>
       public static void SetSize<T>(List<T> list,int size) where T:new()
        {
            // Each pass changes the count by one in the needed direction. For example, Count 1
            // with size 3 adds two new items, and Count 5 with size 3 removes the last two.
            while(list.Count!=size)
            {
                if(list.Count<size)
                {
                    list.Add(new T());
                }
                if(list.Count>size)
                {
                    list.RemoveAt(list.Count-1);
                }
            }
        }
    }
}
