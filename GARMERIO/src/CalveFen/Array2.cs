/*
 * List helpers: summing (handed to Math2.sum), consecutive differences, filled arrays, resizing,
 * de-duplication and filtering. Resize overloads throw away existing contents and refill with
 * defaults, while ResizeNotClean keeps the leading items and only pads or trims at the end. Union
 * and Remove build new lists and leave their inputs unchanged, matching items with List.Contains
 * default equality, so their cost grows with the product of the list lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
namespace CalveFen
{
    public static class Array2
    {
        /// <summary>
        /// 求和
        /// </summary>
        public static double sum(this List<double> array)
        {
            return Math2.sum(array);
        }

        /// <summary>
        /// Returns one fewer item than the input, each the gap to the previous element: [1, 4, 9]
        /// gives [3, 5]; an empty or single-item list gives an empty list.
        /// </summary>
        public static List<double> SubstructPre(List<double> arr)
        {
            List<double> a = new List<double>();
            for (int i = 1; i < arr.Count; i++)
            {
                a.Add(arr[i] - arr[i - 1]);
            }

            return a;
        }


        /// <summary>
        /// The array has length n, so zero or a negative n yields an empty array.
        /// </summary>
        public static  double[] SetArray(int n, double  value)
        {
            List<double> a = new List<double>();
            for (int i = 0; i < n; i++)
            {
                a.Add(value);
            }
            return a.ToArray();

        }

        /// <summary>
        /// Only grows the list, padding with default Point3d values up to n; a list already longer
        /// than n is left as is.
        /// </summary>
        public static void SetArray(this List<Point3d> array, int n)
        {
            for (int i = array.Count; i < n; i++)
            {
                array.Add(new Point3d());
            }
            
        }

        /// <summary>
        /// Both branches append new T() from the current count up to newSize, then the loop below
        /// trims from the end, so existing items keep their positions.
        /// </summary>
        public static void ResizeNotClean<T>(ref List<T> array, int newSize) where T : new()
        {
            if (array.Count == 0)
                for (int i = 0; i < newSize; i++)
                    array.Add(new T());
                
                else
                    for (int i = array.Count; i < newSize; i++)
                        array.Add(new T());

            
            while (array.Count > newSize)
                array.RemoveAt(array.Count - 1);
        }


        /// <summary>
        /// Padding repeats the last value, since array[i-1] is the element just before: [2, 5]
        /// resized to 4 gives [2, 5, 5, 5]; an empty list is padded with zeros.
        /// </summary>
        public static void ResizeNotClean(ref List<double> array, int newSize)
        {
            if (array.Count == 0)
                for (int i = 0; i < newSize; i++)
                    array.Add(0);

            else
                for (int i = array.Count; i < newSize; i++)
                    array.Add(array[i-1]);


            while (array.Count > newSize)
                array.RemoveAt(array.Count - 1);
        }

        /// <summary>
        /// Clears first, so every old value is lost and the list becomes newSize zeros.
        /// </summary>
        public static void Resize( ref List<double> array, int newSize)
        {
            array.Clear();
            for (int i = 0; i < newSize; i++)
            {
                array.Add(0);
            }

        }
        
        public static void  Resize(ref List<int> array, int newSize)
        {
            array.Clear();
            for (int i = 0; i < newSize; i++)
            {
                array.Add(0);
            }
        }


        public static void  Resize(ref List<Point3d> array, int newSize)
        {
     
           array.Clear();
    
            for (int i = 0; i < newSize; i++)
            {
                array.Add(new Point3d ());
            }
        }


        public static void Resize(ref List<string> array, int newSize)
        {
            array.Clear();
            for (int i = 0; i < newSize; i++)
            {
                array.Add("");
            }

        }



        /// <summary>
        /// Union de listas, của T 
        /// </summary>
        /// <typeparam name="T">kiểu object</typeparam>
        /// <param name="array">mảng kiểu T</param>
        public static List<T> Union<T>(List<T> array)
        {
            // Keeps the first occurrence of each value in its original order: [3, 1, 3, 2, 1]
            // gives [3, 1, 2].
            List<T> lst = new List<T>();
            if (array.Count == 0)
                return lst;

            for (int i = 0; i < array.Count; i++)
            {
                if (!lst.Contains(array[i]))
                    lst.Add(array[i]);
            }

            return lst;
        }

        /// <summary>
        ///  Hàm trả về mảng mới sau khi xóa phần tử mảng phụ : remove
        /// </summary>
        /// <param name="array">mảng đầu vào</param>
        /// <param name="remove">mảng phụ ( chứa các phần từ xóa )</param>
        public static List<T> Remove<T>(List<T> array, List<T> remove)
        {
            // Keeps input order and any repeats of values not listed in remove: [1, 2, 2, 3] minus
            // [2] gives [1, 3].
            List<T> lst = new List<T>();
            for (int i = 0; i < array.Count; i++)
            {
                if (!remove.Contains(array[i]))
                    lst.Add(array[i]);
            }

            return lst;
        }

        
    }

}
