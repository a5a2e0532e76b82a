/*
 * A dense matrix of doubles stored row-major in one flat array, with zero-based row and column
 * indices. The setters check their indices and return false instead of throwing, while GetElement
 * relies only on the array's own bounds.
 */
using System;

namespace CSharpAlgorithm.Algorithm
{
    /// <summary>
    /// 矩阵, 行列从0开始
    /// </summary>
    public class Matrix
    {
        private int numRows;
        private int numColumns;
        private double[] elements;

        /// <summary>
        /// The default size is 1×1 with the element set to 0.
        /// </summary>
        public Matrix()
            : this(1, 1)
        {
        }

        public Matrix(int nRows, int nCols)
        {
            numRows = nRows;
            numColumns = nCols;
            // Row-major layout: element (r, c) is at c + r·numColumns; in a 3-column matrix, (1,
            // 2) is at index 5.
            elements = new double[nRows * nCols];
        }

        public Matrix(Matrix other)
            : this(other.numRows, other.numColumns)
        {
            // Copies the values so the new matrix does not share storage with other.
            Array.Copy(other.elements, elements, elements.Length);
        }

        public double GetElement(int nRow, int nCol)
        {
            // Unlike SetElement this does no range test, so only the flat array's bounds are
            // enforced.
            return elements[nCol + nRow * numColumns];
        }

        public bool SetElement(int nRow, int nCol, double value)
        {
            // Out-of-range indices leave the matrix unchanged and report false.
            if (nCol < 0 || nCol >= numColumns || nRow < 0 || nRow >= numRows)
                return false;
            elements[nCol + nRow * numColumns] = value;
            return true;
        }

        /// <summary>
        /// 整列设为同一值
        /// </summary>
        public bool SetColumn(int nCol, double value)
        {
            if (nCol < 0 || nCol >= numColumns)
                return false;
            for (int i = 0; i < numRows; i++)
                elements[nCol + i * numColumns] = value;
            return true;
        }

        /// <summary>
        /// 整行设为同一值
        /// </summary>
        public bool SetRow(int nRow, double value)
        {
            if (nRow < 0 || nRow >= numRows)
                return false;
            for (int j = 0; j < numColumns; j++)
                elements[j + nRow * numColumns] = value;
            return true;
        }
    }
}
