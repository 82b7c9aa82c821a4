// A small stand-in for Npoi.Mapper written for this project: one row read from a sheet.
namespace Npoi.Mapper
{
    /// <summary>One data row of a sheet, mapped to <typeparamref name="T"/>.</summary>
    public class RowInfo<T>
    {
        public RowInfo(int rowNumber, T value)
        {
            RowNumber = rowNumber;
            Value = value;
        }

        /// <summary>Zero-based number of the row in the sheet.</summary>
        public int RowNumber { get; }

        /// <summary>The object the row was mapped to.</summary>
        public T Value { get; }
    }
}
