// Stand-in for the Melvarix.Shared library, which no registry serves: a small working replacement
// of the three NPOIHelper members that DatabasesViewModel.AddNewDatabaseFromExcel calls, written
// from that caller on NPOI's own types.
using System.Collections.Generic;
using NPOI.SS.UserModel;

namespace Melvarix.Shared
{
    public static class NPOIHelper
    {
        /// <summary>
        /// The header cells' texts with their column indexes, in column order. Empty cells are
        /// left out.
        /// </summary>
        public static Dictionary<string, int> GetHeaderInformation(IRow headerRow)
        {
            var headers = new Dictionary<string, int>();
            foreach (ICell cell in headerRow.Cells)
            {
                object value = GetCellValue(cell);
                if (value != null && value.ToString().Trim().Length > 0)
                    headers.Add(value.ToString(), cell.ColumnIndex);
            }
            return headers;
        }

        /// <summary>
        /// True when none of the row's first columnCount cells holds a value.
        /// </summary>
        public static bool RowIsBlank(IRow row, int columnCount)
        {
            for (int i = 0; i < columnCount; i++)
            {
                object value = GetCellValue(row.GetCell(i));
                if (value != null && value.ToString().Trim().Length > 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The cell's value by its type: text, number, boolean, a date for a date-formatted number,
        /// and a formula's cached result. A missing, blank or error cell gives null.
        /// </summary>
        public static object GetCellValue(ICell cell)
        {
            if (cell == null)
                return null;

            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(cell))
                        return cell.DateCellValue;
                    return cell.NumericCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                default:
                    return null;
            }
        }
    }
}
