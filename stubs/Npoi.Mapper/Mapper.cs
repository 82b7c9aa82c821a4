// A small stand-in for Npoi.Mapper written for this project: reads the rows of an Excel
// sheet into objects and writes objects as rows, through the NPOI package. The first row
// of a sheet holds the column names; a column maps to the property of the same name.
using System.Globalization;
using System.Reflection;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Npoi.Mapper
{
    public class Mapper
    {
        /// <summary>A mapper with no workbook yet; the first Save opens or creates one.</summary>
        public Mapper()
        {
        }

        /// <summary>A mapper over the workbook (.xlsx or .xls) in the file.</summary>
        public Mapper(string filePath)
        {
            Workbook = Open(filePath);
        }

        public IWorkbook Workbook { get; private set; }

        /// <summary>Reads each data row of the sheet into an object with one property per column.</summary>
        public IEnumerable<RowInfo<dynamic>> Take(string sheetName)
        {
            ISheet sheet = GetSheet(sheetName);
            List<KeyValuePair<string, int>> columns = ReadHeader(sheet).ToList();
            Type type = RowType.For(columns.Select(c => c.Key).ToList());
            foreach (IRow row in DataRows(sheet))
            {
                object value = Activator.CreateInstance(type);
                foreach (KeyValuePair<string, int> column in columns)
                    type.GetProperty(column.Key).SetValue(value, ReadCell(row.GetCell(column.Value)));
                yield return new RowInfo<dynamic>(row.RowNum, value);
            }
        }

        /// <summary>Reads each data row of the sheet into a new T, column by property name.</summary>
        public IEnumerable<RowInfo<T>> Take<T>(string sheetName) where T : class, new()
        {
            ISheet sheet = GetSheet(sheetName);
            var columns = new List<KeyValuePair<PropertyInfo, int>>();
            foreach (KeyValuePair<string, int> column in ReadHeader(sheet))
            {
                PropertyInfo property = typeof(T).GetProperty(column.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                    columns.Add(new KeyValuePair<PropertyInfo, int>(property, column.Value));
            }
            foreach (IRow row in DataRows(sheet))
            {
                T value = new T();
                foreach (KeyValuePair<PropertyInfo, int> column in columns)
                {
                    object cell = ReadCell(row.GetCell(column.Value));
                    if (cell == null)
                        continue;
                    try
                    {
                        column.Key.SetValue(value, ConvertTo(cell, column.Key.PropertyType));
                    }
                    catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
                    {
                        // A cell that does not fit the property leaves it at its default, as an
                        // empty cell does; the other cells of the row are still read.
                    }
                }
                yield return new RowInfo<T>(row.RowNum, value);
            }
        }

        /// <summary>
        /// Writes the objects to the named sheet of the file at <paramref name="path"/>, one row
        /// each under a header row of property names. The file's other sheets are kept. With
        /// <paramref name="overwrite"/> the sheet is written anew, else the rows go below its
        /// existing ones. <paramref name="xlsx"/> chooses the format of a new file.
        /// </summary>
        public void Save<T>(string path, IEnumerable<T> objects, string sheetName, bool overwrite = true, bool xlsx = true)
        {
            if (Workbook == null)
                Workbook = File.Exists(path) ? Open(path) : xlsx ? new XSSFWorkbook() : (IWorkbook)new HSSFWorkbook();

            ISheet sheet = Workbook.GetSheet(sheetName);
            if (sheet != null && overwrite)
            {
                int index = Workbook.GetSheetIndex(sheet);
                Workbook.RemoveSheetAt(index);
                sheet = Workbook.CreateSheet(sheetName);
                Workbook.SetSheetOrder(sheetName, index);
            }
            sheet = sheet ?? Workbook.CreateSheet(sheetName);

            // Columns already in the header are reused; the other properties are added after them.
            IRow header = sheet.GetRow(sheet.FirstRowNum) ?? sheet.CreateRow(0);
            Dictionary<string, int> columns = ReadHeader(sheet).ToDictionary(c => c.Key, c => c.Value, StringComparer.OrdinalIgnoreCase);
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType)).ToList();
            foreach (PropertyInfo property in properties.Where(p => !columns.ContainsKey(p.Name)))
            {
                int next = header.LastCellNum < 0 ? 0 : header.LastCellNum;
                header.CreateCell(next).SetCellValue(property.Name);
                columns[property.Name] = next;
            }

            ICellStyle dateStyle = Workbook.CreateCellStyle();
            dateStyle.DataFormat = Workbook.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm:ss");
            int rowNumber = Math.Max(sheet.LastRowNum, header.RowNum) + 1;
            foreach (T item in objects)
            {
                IRow row = sheet.CreateRow(rowNumber++);
                if (item == null)
                    continue;
                foreach (PropertyInfo property in properties)
                    WriteCell(row.CreateCell(columns[property.Name]), property.GetValue(item), dateStyle);
            }

            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                Workbook.Write(stream);
        }

        private static IWorkbook Open(string path)
        {
            // Read into memory so the file is free to be written again by Save.
            return WorkbookFactory.Create(new MemoryStream(File.ReadAllBytes(path)));
        }

        private ISheet GetSheet(string sheetName)
        {
            return Workbook?.GetSheet(sheetName) ?? throw new ArgumentException("No sheet named " + sheetName, nameof(sheetName));
        }

        /// <summary>The column names of the first row with their indexes; the first of two equal names wins.</summary>
        private static IEnumerable<KeyValuePair<string, int>> ReadHeader(ISheet sheet)
        {
            IRow header = sheet.GetRow(sheet.FirstRowNum);
            if (header == null)
                yield break;
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (ICell cell in header.Cells)
            {
                string name = Convert.ToString(ReadCell(cell), CultureInfo.InvariantCulture)?.Trim();
                if (!string.IsNullOrEmpty(name) && seen.Add(name))
                    yield return new KeyValuePair<string, int>(name, cell.ColumnIndex);
            }
        }

        /// <summary>The rows below the header that hold at least one value.</summary>
        private static IEnumerable<IRow> DataRows(ISheet sheet)
        {
            for (int i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row != null && row.Cells.Any(c => ReadCell(c) != null))
                    yield return row;
            }
        }

        /// <summary>The cell's value as a string, double, DateTime or bool; null when blank.</summary>
        private static object ReadCell(ICell cell)
        {
            if (cell == null)
                return null;
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                case CellType.String:
                    string text = cell.StringCellValue;
                    return string.IsNullOrWhiteSpace(text) ? null : text;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                default:
                    return null;
            }
        }

        private static object ConvertTo(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (target == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (target.IsEnum)
                return value is string name ? Enum.Parse(target, name.Trim(), true) : Enum.ToObject(target, Convert.ToInt64(value));
            if (target == typeof(bool) && value is string flag)
                return flag.Trim() == "1" || flag.Trim() == "-1" || (flag.Trim() != "0" && bool.Parse(flag.Trim()));
            if (target == typeof(Guid))
                return Guid.Parse(value.ToString());
            if (target == typeof(DateTime) && value is double date)
                return DateTime.FromOADate(date);
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        private static void WriteCell(ICell cell, object value, ICellStyle dateStyle)
        {
            if (value == null)
                return;
            if (value is bool flag)
                cell.SetCellValue(flag);
            else if (value is DateTime date)
            {
                if (date.Year < 1900)
                    return; // Excel holds no earlier dates: an unset DateTime stays blank.
                cell.SetCellValue(date);
                cell.CellStyle = dateStyle;
            }
            else if (!(value is Enum) && value is IConvertible number && number.GetTypeCode() >= TypeCode.SByte && number.GetTypeCode() <= TypeCode.Decimal)
                cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else
                cell.SetCellValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>Types written as one cell; lists and other objects are left out.</summary>
        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(Guid);
        }
    }
}
