/*
 * Lets callers address a Matrix with indices that start at 1. Each accessor subtracts one from the
 * row and column it gets and passes them to the matching base Matrix method, returning that
 * method's result unchanged.
 */
using System.Windows.Forms;
using CSharpAlgorithm;
using CSharpAlgorithm.Algorithm;


namespace CSharpAlgorithm.Algorithm
{
    /// <summary>
    /// 从[1,1]开始的矩阵
    /// </summary>
    public class MatrixB1 : Matrix
    {
        public MatrixB1()
            : base()
        {
            
        }
        public MatrixB1(Matrix matrix)
            : base(matrix)
        {

        }
        public MatrixB1(int nRows, int nCols)
            : base(nRows, nCols)
        {
            
        }
        public bool SetColumn1(int nCol, double value)
        {
            // Example: SetColumn1(1, v) sets column 0 of the base matrix. An index of 0 becomes -1
            // and goes to the base method as is.
            return SetColumn((nCol - 1), value);
        }
        public bool SetRow1(int nRow, double value)
        {
            return SetRow((nRow - 1), value);
        }
        public double GetElement1(int nRow, int nCol)
        {
            return GetElement(nRow - 1, nCol - 1);
        }
        public bool SetElement1(int nRow, int nCol, double value)
        {
            return SetElement(nRow - 1, nCol - 1, value);
        }
    }

}
